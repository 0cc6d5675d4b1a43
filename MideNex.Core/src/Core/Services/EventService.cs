/*
 * Checks whether the device is at an event location and, if so, asks the server for event awards.
 * Start runs one pass: a low-accuracy location is fetched with a five-minute timeout,
 * CheckForEvent tests it against the event locations, and a match leads to an award check that
 * decides whether notifications are refreshed. CheckForEvent runs its test at most once per ten
 * minutes. The list it tests against is reloaded at most once per hour, and both limits are
 * tracked by timestamps held in this singleton.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Services.Location;
using MideNex.Shared.Interfaces.Services;
using System.Collections.Generic;
using MideNex.Shared.Models.Events;
using MideNex.Shared.Domain.Contracts;
using MvvmCross;
using MvvmCross.IoC;
using MideNex.Shared.Interfaces;
using Location = Xamarin.Essentials.Location;
using MideNex.Helpers;
using MvvmCross.ViewModels;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class EventService : IEventService
    {
        [MvxInject] public ILocationService LocationService { get; set; }
        [MvxInject] public IStorageService StorageService { get; set; }
        [MvxInject] public Shared.Interfaces.ILogger LogManager { get; set; }
        [MvxInject] public IAchievementService AchievementService { get; set; }
        [MvxInject] public IEventLocationService EventLocationService { get; set; }

        /// <summary>
        /// Throttle for CheckForEvent: 600 s, ten minutes; the next field throttles reloading the
        /// event location list at 3600 s, one hour.
        /// </summary>
        private readonly int _updateIntervalSeconds = 600;
        private readonly int _updateIntervalEventLocationsSeconds = 3600;
        
        /// <summary>
        /// Both timestamps start at DateTime.MinValue, so the first check and the first list load
        /// always run.
        /// </summary>
        private DateTime _lastCheck;
        private DateTime _lastLocationCheck;
        private List<EventLocation> _eventLocations;

        public void Start()
        {
            MvxNotifyTask.Create(GetLocation);
        }

        public void Stop()
        {
        }

        private async Task GetLocation()
        {
            var location = await LocationService.GetLocation(Xamarin.Essentials.GeolocationAccuracy.Low, TimeSpan.FromMinutes(5))
                .ConfigureAwait(false);

            if (location == null)
            {
                return;
            }

            var isChecked = await CheckForEvent(location);
            if (isChecked)
            {
                var receivedEventAward = false;
                // Starts true and turns false only when some award lacks HasAward, so an empty
                // result or an exception from the request leaves it true.
                var alreadyReceivedAllAwards = true;
                try
                {
                    var eventAwards = await AchievementService.CheckEventAwardByLocation(location.Latitude, location.Longitude,
                        MideNex.Helpers.Settings.MemberId);
                    if (eventAwards.Any())
                    {
                        // Example: awards {IsAwarded true, HasAward true} and {IsAwarded false,
                        // HasAward false} give receivedEventAward true and
                        // alreadyReceivedAllAwards false, so notifications are fetched but Stop is
                        // not called.
                        for (var i = 0; i < eventAwards.Count; i++)
                        {
                            if (eventAwards[i].IsAwarded)
                            {
                                receivedEventAward = true;
                            }

                            if (!eventAwards[i].HasAward)
                            {
                                alreadyReceivedAllAwards = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.Error(ex, nameof(EventService) ,nameof(CheckForEvent));
                }

                // Notifications are refreshed only when at least one award came back with
                // IsAwarded; a failed award request leaves this false.
                if (receivedEventAward)
                {
                    if (alreadyReceivedAllAwards)
                    {
                        Stop();
                    }

                    await Mvx.IoCProvider.Resolve<INotificationManager>().RetrieveNotifications();
                }
            }
        }

        public async Task<bool> CheckForEvent(Location location)
        {
            // Passes only when the last check is at least ten minutes old. Example: last check
            // 12:00 and a call at 12:05 compare 12:00 with 11:55; 12:00 is later, so the method
            // returns false without fetching.
            if (_lastCheck.CompareTo(DateTime.Now.AddSeconds(-1 * _updateIntervalSeconds)) <= 0)
            {
                // Stamped before the fetch, so a failed or unmatched check still blocks rechecks
                // for ten minutes.
                _lastCheck = DateTime.Now;

                var eventLocations = await GetEventLocations();
                if (eventLocations == null)
                {
                    return false;
                }
                
                foreach (var eventLocation in eventLocations)
                {
                    // Returns true on the first event location EventHelper accepts; no match
                    // returns false.
                    if (EventHelper.ShouldReceiveEventAward(eventLocation, location))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private async Task<List<EventLocation>> GetEventLocations()
        {
            try
            {
                // Reloads when the list is an hour old or has never loaded, so a null list after a
                // failed first load forces a retry on the next call.
                if (_lastLocationCheck.CompareTo(DateTime.Now.AddSeconds(-1 * _updateIntervalEventLocationsSeconds)) <= 0 || _eventLocations == null)
                {
                    _lastLocationCheck = DateTime.Now;
                    var eventLocations = await EventLocationService.GetEventLocations().ConfigureAwait(false);
                    _eventLocations = eventLocations;

                    // A null reply becomes an empty list, so this method returns null only while
                    // every load so far has thrown.
                    if (_eventLocations == null)
                    {
                        _eventLocations = new List<EventLocation>();
                    }
                }
                else
                {
                    LogManager.Debug("GetEventLocations: no update retrieved");
                }
            }
            catch (Exception ex)
            {
                // On failure the previously cached list is returned unchanged.
                LogManager.Error(ex, nameof(EventService), nameof(GetEventLocations));
            }

            return _eventLocations;
        }

    }
}
