/*
 * Defines tracking for named events with string dimensions, typed ecommerce events with optional
 * extra properties, and screen views. It also records crashes and user properties; extraProperties
 * defaults to null.
 */
using System;
using System.Collections.Generic;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
namespace MideNex.Services.Tracking
{
    public interface IPlatformTrackingService
    {
        void TrackEvent(string eventName, Dictionary<string, string> dimensions);
        void TrackEcommerceEvent(EcommerceEventType eventType, IEcommerceEvent ecommerceEvent, Dictionary<string, string> extraProperties = null);
        void TrackScreen(string pathName, string viewName);
        void TrackCrash(Exception ex);
        void SetUserProperties(Dictionary<string, string> userProperties);
    }
}
