/*
 * Bootstraps the MvvmCross application. Initialize derives a numeric app version, adjusts
 * first-run settings, registers services in the IoC container, points static factory delegates at
 * container resolutions or fixed parameter objects, and finally registers CustomAppStart.
 * Registration happens in two stages: explicit service registrations first, then each assembly
 * reference from GetAssemblies registers its own services. Most factory delegates resolve lazily
 * when they are first invoked. The environment variables and the login object are resolved once
 * during Initialize and captured.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Interfaces;
using MideNex.ViewModels;
using MideNex.Shared.Models;
using MideNex.Shared.Models.WSO2;
using MideNex.Common.Attributes;
using MideNex.Core.Classes;
using MvvmCross;
using MvvmCross.IoC;
using MideNex.Core.Constants;
using MvvmCross.Plugin.PhoneCall;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Services;
using MideNex.Services.Connectivity;
using MideNex.Core.Services;
using Xamarin.Essentials;
using MideNex.Core.Interfaces;
using MideNex.Shared.Factories;
using System.Net.Sockets;
using MideNex.Helpers;
namespace MideNex
{
    public class App : MvvmCross.ViewModels.MvxApplication
    {
        /// <summary>
        /// Numeric version derived in Initialize and sent to the gateway as AppVersion; it stays -1
        /// if parsing throws.
        /// </summary>
        private int _version = -1;

        public override Task Startup()
        {
            return base.Startup();
        }

        /// <summary>
        /// Versions below 124 are treated as upgrades that skip the first-run reset; the -1 or 0
        /// left by failed parsing also counts as older.
        /// </summary>
        private bool ShouldSetFirstRunForOlderVersion(int version) => version < 124;

        public override void Initialize()
        {
            try
            {
                VersionTracking.Track();

                try
                {
                    // Dots are stripped and the first three characters kept: "1.2.4" gives 124,
                    // and "2.0.10" becomes "2010" and then 201. A version such as "1.2" leaves
                    // fewer than three characters, so Substring throws and _version stays -1. A
                    // non-numeric prefix makes TryParse set 0.
                    int.TryParse(VersionTracking.CurrentVersion.Replace(".", "").Substring(0, 3), out var result);
                    _version = result;
                }
                catch
                {
                    // Ignored
                }

                // This runs before the IsFirstRun check, so an older or unparsable version clears
                // the flag and ResetSettings below is skipped.
                if (ShouldSetFirstRunForOlderVersion(_version))
                {
                    Settings.IsFirstRun = false;
                }

                if (Settings.IsFirstRun)
                {
                    Settings.ResetSettings();
                    Settings.IsFirstRun = false;
                }

                // Register shared stuff
                Mvx.IoCProvider.RegisterType<IApiHelper, Shared.Helpers.Services.ApiHelper>();

                // RegisterType builds a new instance on every resolve, while the two lazy
                // singletons below are built on first resolve and then shared.
                Mvx.IoCProvider.RegisterType<ICourseService, CourseService>();
                Mvx.IoCProvider.RegisterType<ILoopService, LoopService>();
                Mvx.IoCProvider.RegisterType<IScoreCardService, ScoreCardService>();
                Mvx.IoCProvider.RegisterType<IMemberService, MemberService>();
                Mvx.IoCProvider.RegisterType<IMemberCardService, MemberCardService>();
                Mvx.IoCProvider.RegisterType<IAccountService, AccountService>();
                Mvx.IoCProvider.RegisterType<INotificationService, NotificationService>();
                Mvx.IoCProvider.RegisterType<IAchievementService, AchievementService>();
                Mvx.IoCProvider.RegisterType<IEventLocationService, EventLocationService>();
                Mvx.IoCProvider.RegisterType<IClubService, ClubService>();
                Mvx.IoCProvider.RegisterType<IHandicapService, HandicapService>();
                Mvx.IoCProvider.RegisterType<IFriendService, FriendService>();
                Mvx.IoCProvider.RegisterType<ITimelineService, TimelineService>();
                Mvx.IoCProvider.RegisterType<IUploadService, UploadService>();
                Mvx.IoCProvider.RegisterType<ISettingsService, SettingsService>();
                Mvx.IoCProvider.RegisterType<IConnectivityService, ConnectivityService>();
                Mvx.IoCProvider.RegisterType<IConfigurationService, ConfigurationService>();

                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITeeTimesService, TeeTimesService>();

                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISponsorService, SponsorService>();


                // Runs before the immediate resolves of IEnvironmentVariables and ILogin below.
                // Those interfaces are not registered earlier in this method, so their
                // registrations must exist by this point.
                RegisterServicesFromAllAssemblies();

                // Each of these factories resolves from the container when it is called, not now.
                CacheFactory.Create = () => Mvx.IoCProvider.Resolve<ICache>();
                LoggingFactory.Create = () => Mvx.IoCProvider.Resolve<ILogger>();
                TrackingFactory.Create = () => Mvx.IoCProvider.Resolve<ITracker>();
                Mvx.IoCProvider.RegisterSingleton(() => Plugin.Media.CrossMedia.Current);

                var environmentVariables = Mvx.IoCProvider.Resolve<IEnvironmentVariables>();

                // environmentVariables is captured once, while _version is read from the field
                // each time the factory runs.
                GatewayParameterFactory.Create = () => new GatewayParameters
                {
                    BaseUrl = environmentVariables.BaseUrl,
                    Scope = "PRODUCTION",
                    ConsumerKey = environmentVariables.Wso2ConsumerKey,
                    ConsumerSecret = environmentVariables.Wso2ConsumerSecret,
                    AppVersion = _version
                };

                SessionTokenManagerFactory.Create = () => new SessionTokenManager();

                IdentityManagerParameterFactory.Create = () => new Shared.Models.Parse.IdentityManagerParameters
                {
                    ApiBaseUri = environmentVariables.ParseUrl,
                    ApiKey = environmentVariables.ParseApiKey,
                    ApplicationId = environmentVariables.ParseApplicationId
                };
                AsyncParametersFactory.Create = () => new AsyncParameters { DefaultConfigureAwait = false };

                var login = Mvx.IoCProvider.Resolve<ILogin>();

                // Every call returns the same ILogin instance resolved above.
                LoginManagerFactory.GetOrCreate = () => login;
            }
            catch (Exception ex)
            {
                // Ignored
            }

            // Sits outside the try, so the custom start is registered even if a step above throws;
            // such an exception skips every registration after the failing line.
            RegisterCustomAppStart<CustomAppStart>();
        }

        /// <summary>
        /// Reading MemberId acts as a probe: if the stored settings cannot be read, the exception
        /// is logged and all settings are reset.
        /// </summary>
        public void ValidateSettings()
        {
            try
            {
                var id = Settings.MemberId;
            }
            catch (Exception ex)
            {
                try
                {
                    // Logging has its own try, so a failure to resolve or use the logger still
                    // lets the reset below run.
                    Mvx.IoCProvider.Resolve<ILogger>().Error(ex, nameof(App), nameof(ValidateSettings));
                }
                catch
                {
                    //Ignored
                }

                Settings.ResetSettings();
            }
        }




        public override void LoadPlugins(MvvmCross.Plugin.IMvxPluginManager pluginManager)
        {
            base.LoadPlugins(pluginManager);
        }

        /// <summary>
        /// Yields eighteen assembly references in a fixed order, and registration follows that
        /// order.
        /// </summary>
        private IEnumerable<AssemblyReference> GetAssemblies()
        {
            yield return new CoreAssemblyReference();
            yield return new Countries.Application.CountriesApplicationAssemblyReference();
            yield return new Countries.Infrastructure.CountriesInfrastructureAssemblyReference();
            yield return new ForeignScorecard.Application.ForeignScorecardApplicationAssemblyReference();
            yield return new ForeignScorecard.Infrastructure.ForeignScorecardInfrastructureAssemblyReference();
            yield return new ForeignScorecard.Domain.ForeignScorecardDomainAssemblyReference();
            yield return new GolfGo.Application.GolfGoApplicationAssemblyReference();
            yield return new GolfGo.Infrastructure.GolfGoInfrastructureAssemblyReference();
            yield return new GolfGo.Domain.GolfGoDomainAssemblyReference();
            yield return new Shared.Application.SharedApplicationAssemblyReference();
            yield return new Shared.Infrastructure.SharedInfrastructureAssemblyReference();
            yield return new Shared.Domain.SharedDomainAssemblyReference();
            yield return new Users.Application.UsersApplicationAssemblyReference();
            yield return new Users.Infrastructure.UsersInfrastructureAssemblyReference();
            yield return new Users.Domain.UsersDomainAssemblyReference();
            yield return new WHS.Application.WHSApplicationAssemblyReference();
            yield return new WHS.Infrastructure.WHSInfrastructureAssemblyReference();
            yield return new WHS.Domain.WHSDomainAssemblyReference();
        }


        /// <summary>
        /// Each reference registers its own services for IoCPlatform.XamarinPcl.
        /// </summary>
        private void RegisterServicesFromAllAssemblies()
        {
            foreach (var assembly in GetAssemblies())
                assembly.RegisterServicesForAssembly(IoCPlatform.XamarinPcl);
        }
    }
}
