/*
 * Analytics contract for events, ecommerce events, screen views and crashes, plus setting Firebase
 * user properties.
 */
using MideNex.Shared.Enums.Tracker;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces
{
    public interface ITracker
    {
		/// <summary>
		/// label defaults to an empty string and customDimensions defaults to null.
		/// </summary>
		Task TrackEvent(string trackEvent, string label = "", Dictionary<string, string> customDimensions = null);

		Task TrackEcommerceEvent(
			EcommerceEventType eventType,
			IEcommerceEvent ecommerceEvent,
			Dictionary<string, string> extraProperties = null);

		Task TrackView(TrackView path);
		Task TrackView(TrackView path, Type viewType);

		void TrackCrash(Exception ex);
		Task SetFirebaseUserProperties();
	}
}
