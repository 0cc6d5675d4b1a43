using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
using MvvmCross.IoC;

namespace MideNex.Services.Tracking
{
    /// <summary>
    /// The app's tracker: hands every event, screen and crash on to the platform tracking service.
    /// </summary>
    [RegisterInterfaceAsLazySingleton]
    public class TrackingService : ITracker
    {
        [MvxInject] public IPlatformTrackingService PlatformTrackingService { get; set; }

        /// <summary>
        /// A label is sent as the dimension "label" next to the custom dimensions.
        /// </summary>
        public Task TrackEvent(string trackEvent, string label = "", Dictionary<string, string> customDimensions = null)
        {
            var dimensions = customDimensions != null ? new Dictionary<string, string>(customDimensions) : new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(label))
            {
                dimensions["label"] = label;
            }

            PlatformTrackingService.TrackEvent(trackEvent, dimensions);
            return Task.CompletedTask;
        }

        public Task TrackEcommerceEvent(EcommerceEventType eventType, IEcommerceEvent ecommerceEvent, Dictionary<string, string> extraProperties = null)
        {
            PlatformTrackingService.TrackEcommerceEvent(eventType, ecommerceEvent, extraProperties);
            return Task.CompletedTask;
        }

        public Task TrackView(TrackView path)
        {
            return TrackView(path, null);
        }

        /// <summary>
        /// The screen is named by the TrackView value, its class by the view model type.
        /// </summary>
        public Task TrackView(TrackView path, Type viewType)
        {
            PlatformTrackingService.TrackScreen(path.ToString(), viewType?.Name ?? path.ToString());
            return Task.CompletedTask;
        }

        public void TrackCrash(Exception ex)
        {
            PlatformTrackingService.TrackCrash(ex);
        }

        /// <summary>
        /// Ties the tracked events to the logged in member.
        /// </summary>
        public Task SetFirebaseUserProperties()
        {
            PlatformTrackingService.SetUserProperties(new Dictionary<string, string>
            {
                { "member_id", Settings.MemberId.ToString() }
            });
            return Task.CompletedTask;
        }
    }
}
