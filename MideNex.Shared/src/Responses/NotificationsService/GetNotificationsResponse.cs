/*
 * Response envelope that carries a list of Notification models under the Notifications property.
 */
using MideNex.Shared.Models.Notification;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.NotificationsService
{
    public class GetNotificationsResponse : BaseResponse
    {
        public List<Notification> Notifications { get; set; }
    }
}
