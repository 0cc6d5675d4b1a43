// Stands in for the MvvmCross Email, PhoneCall and WebBrowser plugins: off a phone there is no mail app,
// dialer or browser, so each task prints what it would do.
using System;

namespace MvvmCross.Plugin.Email
{
    public interface IMvxComposeEmailTask
    {
        void ComposeEmail(string to, string cc = null, string subject = null, string body = null, bool isHtml = false, string dialogTitle = null);
    }

    public interface IMvxComposeEmailTaskEx : IMvxComposeEmailTask
    {
        bool CanSendEmail { get; }
    }

    public class MvxComposeEmailTask : IMvxComposeEmailTaskEx
    {
        /// <summary>
        /// Always true in this stub, since composing only writes to the console; on a device the
        /// plugin reports whether mail can be sent.
        /// </summary>
        public bool CanSendEmail => true;

        public void ComposeEmail(string to, string cc = null, string subject = null, string body = null, bool isHtml = false, string dialogTitle = null)
            => Console.WriteLine($"[E-mail] compose to: {to}, cc: {cc}, subject: {subject}, html: {isHtml}, chooser title: {dialogTitle}\n{body}");
    }

    [MvxPlugin]
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            var task = new MvxComposeEmailTask();
            Mvx.IoCProvider.RegisterSingleton<IMvxComposeEmailTask>(task);
            Mvx.IoCProvider.RegisterSingleton<IMvxComposeEmailTaskEx>(task);
        }
    }
}

namespace MvvmCross.Plugin.PhoneCall
{
    public interface IMvxPhoneCallTask
    {
        void MakePhoneCall(string name, string number);
    }

    public class MvxPhoneCallTask : IMvxPhoneCallTask
    {
        public void MakePhoneCall(string name, string number) => Console.WriteLine($"[Phone] call {name}: {number}");
    }

    [MvxPlugin]
    public class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.IoCProvider.RegisterSingleton<IMvxPhoneCallTask>(new MvxPhoneCallTask());
    }
}

namespace MvvmCross.Plugin.WebBrowser
{
    public interface IMvxWebBrowserTask
    {
        void ShowWebPage(string url);
    }

    public class MvxWebBrowserTask : IMvxWebBrowserTask
    {
        public void ShowWebPage(string url) => Console.WriteLine($"[Browser] open {url}");
    }

    [MvxPlugin]
    public class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.IoCProvider.RegisterSingleton<IMvxWebBrowserTask>(new MvxWebBrowserTask());
    }
}
