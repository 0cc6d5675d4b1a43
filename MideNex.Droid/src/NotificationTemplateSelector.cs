/*
 * Chooses a row layout for each notification in a recycler list. SelectItemViewType uses the
 * notification's Type enum value as the view type, and GetItemLayoutId casts it back to
 * NotificationType to pick the layout. Club invites, acceptances, requests and
 * ChangePasswordAccepted use the layout with an action, ChangeEmailAccepted uses the double-action
 * layout, and the team types use the plain item layout.
 */
using System;
using MideNex.Shared.Enums;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace MideNex.Droid
{
    public class NotificationTemplateSelector : MvxTemplateSelector<PresentableNotification>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            try
            {
                // Casting an int to an enum does not throw, so a value that matches no case falls
                // through to the plain layout below.
                switch ((NotificationType) fromViewType)
                {
                    case NotificationType.NewClubInvite:
                        return Resource.Layout.notification_item_with_action;
                    case NotificationType.ClubInviteAccepted:
                        return Resource.Layout.notification_item_with_action;
                    case NotificationType.InviteRequestic:
                        return Resource.Layout.notification_item_with_action;
                    case NotificationType.ClubRequestAccepted:
                        return Resource.Layout.notification_item_with_action;
                    case NotificationType.InviteAccepted:
                        return Resource.Layout.notification_item_with_action;
                    
                    case NotificationType.TeamInvite:
                        return Resource.Layout.notification_item;
                    case NotificationType.TameRequest:
                        return Resource.Layout.notification_item;
                    
                    case NotificationType.ChangePasswordAccepted:
                        return Resource.Layout.notification_item_with_action;
                    
                    case NotificationType.ChangeEmailAccepted:
                        return Resource.Layout.notification_item_double_action;
                }
            }
            catch
            {
            }

            // Fallback for any view type without its own case.
            return Resource.Layout.notification_item;
        }

        protected override int SelectItemViewType(PresentableNotification forItemObject)
        {
            return (int)forItemObject.Type;
        }
    }
}
