/*
 * Extends IMvxViewModel with a single parameterless Resume method.
 */
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Friends
{
    public interface IFriendsHostChildViewModel:IMvxViewModel
    {
        void Resume();
    }
}
