// Stands in for MvvmCross (core): the static Mvx entry point to the IoC container.
using MvvmCross.Base;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider => MvxSingleton<IMvxIoCProvider>.Instance ?? MvxIoCProvider.Initialize();
    }
}
