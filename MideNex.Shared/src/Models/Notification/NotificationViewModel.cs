/*
 * Notification data with text, date, type, a ReferenceId and content, plus a holder for the ids of
 * received notifications.
 */
using System;
using System.Collections.Generic;
using MideNex.Shared.Enums;
using System.Runtime.Serialization;
using MideNex.Shared.Extensions;

namespace MideNex.Shared.Models.Notification
{
    public class Notification : BaseModel
    {
        public string Text { get; set; }

        public DateTime Date { get; set; }

        public NotificationType Type { get; set; }

        /// <summary>
        /// Marked obsolete with error set, so any compiled use of this property fails; ReferenceId
        /// is the one to read.
        /// </summary>
        [Obsolete("ScoreCardId is deprecated, please use ReferenceId instead.", true)]
        public int ScoreCardId { get; set; }

        [Obsolete("MemberAwardId is deprecated, please use ReferenceId instead.", true)]
        public int MemberAwardId { get; set; }

        public int ReferenceId { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Date is replaced by its UtcToLocal result once deserialization finishes.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.Date = this.Date.UtcToLocal();
        }
    }

    public class ReceivedNotifications
    {
        /// <summary>
        /// Starts as an empty list, so ids can be added without a null check.
        /// </summary>
        public List<int> Ids { get; set; } = new List<int>();
    }
}
