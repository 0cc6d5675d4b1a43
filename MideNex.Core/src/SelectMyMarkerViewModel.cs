/*
 * Marker search screen for picking one's own marker. It sets its tracking id and an empty search
 * text before the base class initializes. Recent markers come from the member service and are
 * turned into Member objects, so they appear in the same list type the base uses.
 */
using MideNex.Shared;
using MideNex.Shared.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace MideNex
{
    public class SelectMyMarkerViewModel : BaseMarkerViewModel
    {
        public SelectMyMarkerViewModel()
        {

        }

        public override async Task Initialize()
        {
            TrackId = TrackView.ScoreCardMarkerSelecteren;
            SearchText = string.Empty;
            await base.Initialize();
        }

        protected override async Task SearchCleared()
        {
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Loads recent markers only once per instance; a non-empty list returns at once. A null or
        /// empty result leaves RecentItems unchanged, and any exception, cancellation included, is
        /// logged and swallowed.
        /// </summary>
        protected override async Task LoadRecentItems(CancellationToken token)
        {
            if (RecentItems != null && RecentItems.Any())
                return;

            try
            {
                var recentItemsList = await this.MemberService.GetLatestMarkersAsync();

                if (token.IsCancellationRequested)
                    token.ThrowIfCancellationRequested();

                if (recentItemsList != null && recentItemsList.Count > 0)
                {
                    var members = new List<Member>();

                    foreach (var markerInfo in recentItemsList)
                    {
                        // Null entries in the service result are skipped and do not appear in the
                        // list.
                        if (markerInfo != null)
                        {
                            // Names are split on single spaces: "A B C" gives FirstName "A" and
                            // SurName "B". A one-word name gives an empty SurName.
                            var member = new Member()
                            {
                                Id = markerInfo.Id,
                                FullName = markerInfo.FullName,
                                FirstName = markerInfo.FullName.Split(' ')[0],
                                SurName = markerInfo.FullName.Split(' ').ElementAtOrDefault(1) ?? string.Empty,
                                City = markerInfo.City,
                                PhotoUrl = markerInfo.PhotoUrl
                            };

                            if (token.IsCancellationRequested)
                                token.ThrowIfCancellationRequested();

                            members.Add(member);
                        }
                    }

                    // Replaces RecentItems as a whole only after every entry has been converted.
                    RecentItems = members;
                }
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "SelectedMarkerMessage", "LoadRecentItems");
            }
        }

        public string RecentItemsText => "Markers waar ik eerder mee gespeeld heb";
    }
}
