/*
 * Exposes ForceLogin through ILogin by passing the call straight to the injected account manager,
 * which runs the background logout.
 */
using MideNex.Common.Attributes;
using MvvmCross;
using MvvmCross.IoC;
using MideNex.Shared;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class Login : ILogin
    {
        [MvxInject] public IAccountManager AccountManager { get; set; }

        public void ForceLogin()
        {
            AccountManager.ForceLogin();
        }
    }
}
