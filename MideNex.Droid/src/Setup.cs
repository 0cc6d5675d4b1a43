using System;
using System.Collections.Generic;
using Android.App;
using AndroidX.Core.Content;
using MideNex.Common;
using MideNex.Common.Attributes;
using MideNex.Helpers;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Plugin;
using Mvx.Plugin.Style.Plugin;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using Plugin.CurrentActivity;
using Plugin.SecureStorage;
using Fenmenix.Mvx.Plugin.Connect;
using Fenmenix.Mvx.Plugin.Connect.Droid;
using Fenmenix.Plugin.DeepLink;
using Mvx.Plugin.Style.Droid.Binding.Target;
using Way.Xam.Plugin.Notifications;
using Way.Xam.Plugin.Notifications.Abstractions;

namespace MideNex.Droid
{
    public class Setup : MvxAndroidSetup
    {
        /// <summary>
        /// Builds the custom presenter over the scanned view assemblies and also registers that
        /// same instance in the IoC container, so code resolving IMvxAndroidViewPresenter gets the
        /// object MvvmCross navigates with.
        /// </summary>
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new CustomPresenter(AndroidViewAssemblies);
            MvxSingleton<IMvxIoCProvider>.Instance.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            return presenter;
        }

        protected override MvvmCross.ViewModels.IMvxApplication CreateApp()
        {
            // The storage password is assigned before App is constructed and before the assets are
            // configured.
            ProtectedFileImplementation.StoragePassword = "<storage-password>";
            
            var app = new App();
            
            Assets.ConfigureAssets();

            return app;
        }

        protected override IMvxIocOptions CreateIocOptions()
        {
            return new MvxIocOptions
            {
                PropertyInjectorOptions = MvvmCross.IoC.MvxPropertyInjectorOptions.MvxInject
            };
        }

        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            
            // RegisterType with a factory builds a new AppEnvironmentProvider on every resolve,
            // each wrapping the Android application context.
            MvxSingleton<IMvxIoCProvider>.Instance.RegisterType<IAppEnvironmentProvider>(() => new AppEnvironmentProvider(ApplicationContext));

            // The callback passed here runs when a push token is delivered: it stores the token
            // and then re-tags the device.
            NotificationReciever.Setup(ApplicationContext, new NotificationServiceAndroidSetup(){DefaultTitle = Resource.String.app_name, DefaultIcon = Resource.Drawable.ic_stat_name, 
                DefaultARGBIconColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorAccent), NotificationChannelId = ApplicationContext.GetString(Resource.String.default_notification_channel_id), NotificationDescription = "MideNex"},
                token =>
                {
                    System.Console.WriteLine("@@@ REGISTERING TOKEN");
                    NotificationHandleService.UpdateToken(token);

                    // The single tag is the prefix "2-" joined to the member's GUID text, so a
                    // member GUID g gives the tag "2-g".
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<INotificationHandleService>().UpdateTags(new List<string> {$"2-{Settings.MemberGuidId.ToString()}"});
                });
                

            // Lazy registration defers touching CrossNotifications.Current until the first
            // resolve; the resolve a few lines below forces that construction during setup.
            MvxSingleton<IMvxIoCProvider>.Instance.LazyConstructAndRegisterSingleton<INotificationHandleService>(() => CrossNotifications.Current);

            // Registers services for this assembly with the Android platform flag.
            new AndroidAssemblyReference().RegisterServicesForAssembly(IoCPlatform.Android);
            
            // A transient registration, so each resolve of IConnectPlugin yields a new
            // DroidConnectPlugin.
            MvxSingleton<IMvxIoCProvider>.Instance.RegisterType<IConnectPlugin, DroidConnectPlugin>();
            MvxSingleton<IMvxIoCProvider>.Instance.LazyConstructAndRegisterSingleton<IDeepLinkService>(() => CrossDeepLink.Current);
            (MvxSingleton<IMvxIoCProvider>.Instance.Resolve<INotificationHandleService>() as NotificationHandleService).SetContext(ApplicationContext);
        }
        
        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Adds a custom "Focus" binding target for any Android view, built per view by
            // MvxViewFocusBinding.
            registry.RegisterCustomBindingFactory<Android.Views.View>("Focus", view => new MvxViewFocusBinding(view));
            // Maps binding to the "Checked" property of CustomSwitchDataRow onto
            // MvxCustomSwitchRowBinding.
            registry.RegisterPropertyInfoBindingFactory(typeof(MvxCustomSwitchRowBinding), typeof(CustomSwitchDataRow), "Checked");
            // The custom registrations above are made before the base factories are filled.
            base.FillTargetFactories(registry);
        }
        
        protected override MvvmCross.Binding.MvxBindingBuilder CreateBindingBuilder()
        {
            // Swaps in the style plugin's binding builder in place of the default one.
            return new Mvx.Plugin.Style.Droid.BindingSetup.MvxAndroidStyleBindingBuilder();
        }

        protected override IMvxPluginConfiguration GetPluginConfiguration(Type plugin)
        {
            // Only the style plugin gets a custom configuration; every other plugin falls through
            // to the base lookup.
            if (plugin == typeof(Mvx.Plugin.Style.Droid.Plugin.Plugin))
            {
            	// Factors of 1.0 leave font sizes and line heights at their unscaled values.
            	return new StyleConfiguration()
                {
                   FontSizeFactor = 1.0f,
                   LineHeightFactor = 1.0f,
                };
            }
            return base.GetPluginConfiguration(plugin);
        }
        
        protected override void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider)
        {
            var nameMapping = CreateViewToViewModelNaming();        
            // The view-to-view-model naming object is registered as a singleton before the base
            // registrations run.
            MvxSingleton<IMvxIoCProvider>.Instance.RegisterSingleton(nameMapping);
            base.RegisterDefaultSetupDependencies(iocProvider);
        }
        
        protected void UpdateNotificationToken(string token)
        {
            
        }
    }
}
