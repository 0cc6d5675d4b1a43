using MideNex.Shared.Models.Notification;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Shared.Interfaces.Services
{
	/// <summary>
	/// Service for notifications
	/// </summary>
	public interface INotificationService
	{
		/// <summary>
		/// Gets the notifications async.
		/// </summary>
		/// <returns>The notifications async.</returns>
		/// <param name="memberId">Member identifier.</param>
		Task<List<Notification>> GetNotificationsAsync(int memberId);

		/// <summary>
		/// Gets the system notification async.
		/// </summary>
		/// <returns>The system notification async.</returns>
		Task<SystemNotification> GetSystemNotificationAsync();

		/// <summary>
		/// Mark Notification as completed
		/// </summary>
		/// <remarks>
		/// Leave any extra logic over to the app/client
		/// </remarks>
		/// <param name="notificationId">Notification identifier.</param>
		Task MarkNotificationAsCompleted(int notificationId);

		/// <summary>
		/// Gets the badge count async
		/// </summary>
		/// <returns>The badge count async.</returns>
		Task<int> GetBadgeCountAsync();

		/// <summary>
		/// Marks the notifications as read.
		/// </summary>
		/// <returns>The notifications as read async.</returns>
		/// <param name="receivedNotifications">Received notifications.</param>
		Task MarkNotificationsAsReadAsync(ReceivedNotifications receivedNotifications);
	}
}
