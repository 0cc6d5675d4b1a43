/*
 * Turns a Timeline record into a presentable item for the timeline view. GetTimelineItem
 * dispatches on TimelineType to one converter per type. Each converter builds a
 * BasePresentableTimelineItem through the MvvmCross IoC container and prepares it with the record
 * and the reactions callback. When Content holds JSON, the converter then deserializes it into the
 * type-specific model. Any exception during conversion is logged and yields a null result.
 */
using MideNex.Core.PresentableModels.Timeline;
using MideNex.Shared.Enums.Timeline;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MideNex.Core.Services;

namespace MideNex.Helpers
{
    public static class PresentableTimelineHelper
    {
        public static BasePresentableTimelineItem GetTimelineItem(Timeline timeline, Action<BasePresentableTimelineItem> goToReactions)
        {
            try
            {
                // Types other than Award, CallToAction and Round fall through to the null return,
                // so callers must handle null.
                switch (timeline.TimelineType)
                {
                    // Award timeline baseItem
                    case TimelineType.Award:
                        return ConvertAwardToTimelineItem(timeline, goToReactions);

                    case TimelineType.CallToAction:
                        return ConvertCallToActionToTimelineItem(timeline, goToReactions);

                    // Round timelines
                    case TimelineType.Round:
                        return ConvertRoundToTimeLineItem(timeline, goToReactions);
                }
            }
            catch (Exception ex)
            {
                // Malformed Content JSON or a failing container resolve ends up here, so that one
                // item is dropped instead of the whole timeline failing.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<ILogger>().Error(ex, "PresentableTimeline", "Prepare");
            }

            return null;
        }

        private static BasePresentableTimelineItem ConvertAwardToTimelineItem(Timeline awardTimeLine, Action<BasePresentableTimelineItem> goToReactions)
        {
            var basePresentableTimelineItem = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<BasePresentableTimelineItem>();
            basePresentableTimelineItem.Prepare(awardTimeLine, goToReactions);

            // Null or empty Content still yields a prepared item, only without any type-specific
            // data.
            if (string.IsNullOrEmpty(awardTimeLine.Content))
            {
                return basePresentableTimelineItem;
            }

            JsonConvert.DeserializeObject<TimelineAward>(awardTimeLine.Content);
            return basePresentableTimelineItem;
        }

        private static BasePresentableTimelineItem ConvertCallToActionToTimelineItem(Timeline actionTimeLine, Action<BasePresentableTimelineItem> goToReactions)
        {
            var basePresentableTimelineItem = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<BasePresentableTimelineItem>();
            basePresentableTimelineItem.Prepare(actionTimeLine, goToReactions);

            if (string.IsNullOrEmpty(actionTimeLine.Content))
            {
                return basePresentableTimelineItem;
            }

            var callToAction = JsonConvert.DeserializeObject<TimelineCallToAction>(actionTimeLine.Content);
            basePresentableTimelineItem.CallToAction = callToAction;
            // The CanExecute predicate disables the command when the payload has no Url, so
            // Browser.OpenAsync is only reached with a non-empty string.
            basePresentableTimelineItem.CallToActionCommand = new MvxAsyncCommand(async () =>
            {
                // ConfigureAwait(false) lets the continuation run off the UI thread, and nothing
                // after the await touches the view.
                await Browser.OpenAsync(callToAction.Url).ConfigureAwait(false);
            }, () => !string.IsNullOrEmpty(callToAction.Url));
            return basePresentableTimelineItem;
        }

        private static BasePresentableTimelineItem ConvertRoundToTimeLineItem(Timeline roundTimeLine, Action<BasePresentableTimelineItem> goToReactions)
        {
            var basePresentableTimelineItem = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<BasePresentableTimelineItem>();
            basePresentableTimelineItem.Prepare(roundTimeLine, goToReactions);

            if (string.IsNullOrEmpty(roundTimeLine.Content))
            {
                return basePresentableTimelineItem;
            }
                
            TimelineRound round = JsonConvert.DeserializeObject<TimelineRound>(roundTimeLine.Content);
            // IScoreCardManager is resolved from the container on each call and turns the round
            // plus the IsMyTimeline flag into the item's ScoreCardResultItems.
            basePresentableTimelineItem.ScoreCardResultItems = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IScoreCardManager>().ConvertScoreCardResults(round, roundTimeLine.IsMyTimeline);
            return basePresentableTimelineItem;
        }
    }
}
