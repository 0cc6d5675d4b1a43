/*
 * Adds nothing to MyGameListItemViewModel; it only gives it a separate type name.
 */
namespace MideNex
{
	public class ShareFriendListItemViewModel : MyGameListItemViewModel
	{
		public ShareFriendListItemViewModel ()
		{            
		}        
	}
}
