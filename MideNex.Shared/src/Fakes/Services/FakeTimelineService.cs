/*
 * Serves timeline data from memory so the timeline screens can run without a backend. The list
 * call returns a fixed set of items sorted newest first, the Guid lookup reads from a small keyed
 * dictionary, and comment pages are generated on demand with random message lengths. One Timeline
 * object is shared by the int-id item lookup and by Like and Unlike, so their changes to its Id,
 * Likes and LikedByMe build up across calls on the same instance. Posted comments are kept in a
 * list on the instance and put at the head of every comment page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Shared.Enums.Timeline;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.ShareService;
using MideNex.Shared.Responses.TimelineService;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeTimelineService : ITimelineService
    {
        /// <summary>
        /// Generated comments are prefixes of this text, so its length caps how long a comment can
        /// be.
        /// </summary>
        private const string LoremIpsum =
            "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua.";
        /// <summary>
        /// Created once per instance in the constructor and used only to pick comment lengths, so
        /// repeated page requests give different messages.
        /// </summary>
        private Random _r;

        public FakeTimelineService()
        {
            _r = new Random();
        }

        /// <summary>
        /// GetTimelineItemAsync(int, int), Like and Unlike all write to this one item, so an id or
        /// like count set by one call is still there for the next.
        /// </summary>
        private Timeline FakeTimeLineItem = new Timeline
        {
            IsMyTimeline = true,
            Created = Convert.ToDateTime("2016-06-06 10:00"),
            Text = "Mijn handicap is met *0.1 punt* verbeterd naar *12.4*",
            TimelineType = TimelineType.Text
        };

        /// <summary>
        /// Offset at which comment paging stops. Only an exact match ends paging; any other offset,
        /// larger ones included, gets a full page with HasNextPage true.
        /// </summary>
        private readonly int MAX_LAST_ID = 40;

        /// <summary>
        /// Ignores memberId, offset and limit and returns the same nine new items on every call
        /// with HasNextPage true, so a caller that keeps loading pages gets these items again.
        /// </summary>
        public async Task<GetTimelineResponse> GetTimelineAsync(int memberId, int offset, int limit)
        {
            // The items are sorted by Created after the list is built. OrderByDescending keeps the
            // written order for ties, so the two latest items, which share a timestamp, come out
            // as the own item first and then the other member's.
            return new GetTimelineResponse
            {
                HasNextPage = true,
                Timelines = new List<Timeline>
                {
                    new Timeline
                    {
                        IsMyTimeline = true,
                        Created = Convert.ToDateTime("2016-06-06 10:00"),
                        Text = "Mijn handicap is met *0.1 punt* verbeterd naar *12.4*",
                        TimelineType = TimelineType.Text
                    },
                    new Timeline
                    {
                        IsMyTimeline = false,
                        Created = Convert.ToDateTime("2016-06-02 11:30"),
                        Text = "Lotte is nu bevriend met Sanne Bakker",
                        TimelineType = TimelineType.Text
                    },
                    new Timeline
                    {
                        IsMyTimeline = true,
                        Created = Convert.ToDateTime("2016-06-05 11:00"),
                        Content = "{\"ShelfType\" : \"1\",\t\"AwardType\" : \"1\"}",
                        Text = "Ik heb een bronzen ronde award gewonnen!",
                        TimelineType = TimelineType.Award
                    },
                    new Timeline
                    {
                        IsMyTimeline = false,
                        Created = Convert.ToDateTime("2016-06-05 11:00"),
                        Content = "{\"ShelfType\" : \"1\",\t\"AwardType\" : \"1\"}",
                        Text = "Sanne heeft een bronzen ronde award gewonnen!",
                        TimelineType = TimelineType.Award
                    },
                    new Timeline
                    {
                        IsMyTimeline = true,
                        Created = Convert.ToDateTime("2016-06-22 11:45"),
                        Content =
                            "{\"Handicap\" : \"Mijn handicap wordt na goedkeuring *12.4*\",\r\n\"Achievements\" : {\r\n\"Birdies\" : \"Ik heb *1 birdie* gemaakt\"}}",
                        Text = "Ik heb een qualifying ronde gespeeld op Golfclub Efteling",
                        TimelineType = TimelineType.Round
                    },
                    new Timeline
                    {
                        IsMyTimeline = false,
                        Created = Convert.ToDateTime("2016-06-22 11:45"),
                        Content =
                            "{\"Handicap\" : \"De handicap van Sanne wordt na goedkeuring *12.4*\",\r\n\"Achievements\" : {\r\n\"Birdies\" : \"Sanne heeft *1 birdie* gemaakt\"}}",
                        Text = "Sanne heeft een qualifying ronde gespeeld op Golfclub Efteling",
                        TimelineType = TimelineType.Round
                    },
                    new Timeline
                    {
                        IsMyTimeline = true,
                        Created = Convert.ToDateTime("2016-06-10 12:00"),
                        Content =
                            "{ \r\n\"Description\": \"Ik heb voor het eerst de Fairway app gebruikt om een scorekaart in te dienen!\" \r\n}",
                        Text = "Ik ben ook aan boord!",
                        TimelineType = TimelineType.FirstTimeApp
                    },
                    new Timeline
                    {
                        IsMyTimeline = false,
                        Created = Convert.ToDateTime("2016-06-10 12:00"),
                        Content =
                            "{ \r\n\"Description\": \"Sanne heeft voor het eerst de Fairway app gebruikt om een scorekaart in te dienen!\" \r\n}",
                        Text = "Sanne is ook aan boord!",
                        TimelineType = TimelineType.FirstTimeApp
                    },
                    new Timeline
                    {
                        IsMyTimeline = true,
                        Created = Convert.ToDateTime("2016-06-10 11:00"),
                        Content = "{ \"Text\" :\"Tickets\", \"Url\" : \"http://www.fairway.example\" }",
                        Text = "Over twee weken begint de KLM Open weer. Er zijn nog maar een paar kaarten!",
                        TimelineType = TimelineType.CallToAction
                    },
                }.OrderByDescending(s => s.Created).ToList()
            };
        }

        /// <summary>
        /// Stamps the requested member and id onto the shared item and returns it. A caller still
        /// holding an earlier result sees those fields change, and HasNextPage is true even though
        /// only one item is returned.
        /// </summary>
        public async Task<GetTimelineResponse> GetTimelineItemAsync(int memberId, int id)
        {
            FakeTimeLineItem.MemberId = memberId;
            FakeTimeLineItem.Id = id;

            return new GetTimelineResponse
            {
                HasNextPage = true,
                Timelines = new List<Timeline>
                {
                    FakeTimeLineItem
                }
            };
        }

        /// <summary>
        /// Only these two Guids resolve. The items are shared objects, so edits a caller makes to a
        /// returned Timeline persist for later lookups on this instance.
        /// </summary>
        private readonly Dictionary<Guid, Timeline> _timelines = new Dictionary<Guid, Timeline>()
        {
            {new Guid("4FAE5227-8EFA-4A6D-A43F-C61CD51924CE"), new Timeline
                {
                    IsMyTimeline = false,
                    Created = Convert.ToDateTime("2016-06-10 12:00"),
                    Content =
                        "{ \"Description\": \"Sanne heeft voor het eerst de Fairway app gebruikt om een scorekaart in te dienen!\" }",
                    Text = "Sanne is ook aan boord!",
                    TimelineType = TimelineType.FirstTimeApp
                }
            },
            {new Guid("C82116E3-30E6-45ED-A770-6794C4D12446"),
                new Timeline
                {
                    IsMyTimeline = false,
                    Created = Convert.ToDateTime("2016-06-22 11:45"),
                    Content =
                        "{\"Handicap\" : \"De handicap van Sanne wordt na goedkeuring *12.4*\",\r\n\"Achievements\" : {\r\n\"Birdies\" : \"Sanne heeft *1 birdie* gemaakt\"}}",
                    Text = "Sanne heeft een qualifying ronde gespeeld op Golfclub Efteling",
                    TimelineType = TimelineType.Round
                }
            }
        };

        /// <summary>
        /// An unknown id gives IsSuccess false and an error message naming the id, with Timeline
        /// left unset, instead of throwing.
        /// </summary>
        public async Task<GetTimelineItemResponse> GetTimelineItemAsync(Guid timelineItemId)
        {
            if (!_timelines.ContainsKey(timelineItemId))
            {
                return new GetTimelineItemResponse
                {
                    IsSuccess = false,
                    ErrorMessage = $"Timeline item with id {timelineItemId} does not exist."
                };
            }

            return new GetTimelineItemResponse
            {
                IsSuccess = true,
                Timeline = _timelines[timelineItemId]
            };
        }

        /// <summary>
        /// Points the shared item at timelineId and adds one like on every call, even if it is
        /// already liked, so two calls raise Likes by 2. The return value is 1 every time, not the
        /// new count.
        /// </summary>
        public async Task<int> Like(int timelineId, int memberId)
        {
            FakeTimeLineItem.Id = timelineId;
            FakeTimeLineItem.Likes++;
            FakeTimeLineItem.LikedByMe = true;

            return 1;
        }

        /// <summary>
        /// Subtracts one like without checking LikedByMe or the current count, so calling Unlike on
        /// an item that was never liked takes Likes below its starting value. The return is 0 every
        /// time.
        /// </summary>
        public async Task<int> Unlike(int timelineId, int memberId)
        {
            FakeTimeLineItem.Id = timelineId;
            FakeTimeLineItem.Likes--;
            FakeTimeLineItem.LikedByMe = false;

            return 0;
        }

        /// <summary>
        /// Comments posted through PostTimelineMessage, newest first. They are not tied to any
        /// timeline id.
        /// </summary>
        List<TimelineComment> _addedMessages = new List<TimelineComment>();
 

        public Task<GetTimelineCommentsResponse> GetTimelineCommentsAsync(int timelineId, int offset)
        {
            // The loop runs from offset + 1 up to but not including offset + amount, so 11 yields
            // ten comments. For example, offset 0 gives ids 1 to 10.
            int amount = 11;

            // At offset 40 the amount drops to 6, which produces ids 41 to 45 and sets HasNextPage
            // to false.
            if (offset == MAX_LAST_ID)
            {
                amount = 6;

            }

            var response = new GetTimelineCommentsResponse
            {
                IsSuccess = true,
                HasNextPage = offset == MAX_LAST_ID ? false : true,
                Comments = new List<TimelineComment>()
            };

            // Posted comments go ahead of the generated ones on every page, not just the first, so
            // paging shows them again each time.
            if (_addedMessages != null && _addedMessages.Any())
            {
                response.Comments.AddRange(_addedMessages);
            }

            for (int i = offset + 1; i < (offset + amount); i++)
            {
                // Every generated comment has MemberId 12, and dates go back one day per id, so
                // higher ids look older. Random.Next excludes its upper bound, so message lengths
                // run from 10 to one less than the text length and Substring stays in range.
                response.Comments.Add(new TimelineComment
                {
                    Id = i,
                    MemberId = 12,
                    Firstname = $"Name {i}",
                    Message = LoremIpsum.Substring(0, _r.Next(10, LoremIpsum.Length)),
                    DateTime = DateTime.Now.AddDays(-i)
                });
            }

            return Task.FromResult(response);
        }

        /// <summary>
        /// Inserting at index 0 keeps the newest post first. timelineId is ignored and Id is left
        /// unset, so a post shows under every timeline's comments.
        /// </summary>
        public async Task PostTimelineMessage(int timelineId, int memberId, string message)
        {
            _addedMessages.Insert(0, new TimelineComment
            {
                MemberId = memberId,
                Firstname = "Fakename",
                Message = message,
                DateTime = DateTime.Now
            });
        }
    }
}
