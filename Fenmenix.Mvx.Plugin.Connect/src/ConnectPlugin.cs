/*
 * Base implementation of the connect actions: NavigateLocation and WhatsApp both end in Browse,
 * which resolves the web browser task from the IoC container and logs, rather than throws, any
 * failure. Email uses a separately resolved compose task, and each platform subclass must supply
 * MakeCall.
 */
using System;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.WebBrowser;

namespace Fenmenix.Mvx.Plugin.Connect
{
    public abstract class ConnectPlugin : IConnectPlugin
    {
        public readonly IMvxLog _log;
        public ConnectPlugin()
        {
            try
            {
                // A failed resolve is swallowed, leaving _log null, hence the null-conditional
                // logging below.
                _log = MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>();
            }
            catch
            {

            }

        }
        public abstract void MakeCall(string name, string number);


        public virtual void Browse(string address)
        {
            try
            {
                IMvxWebBrowserTask webBrowserTask = MvvmCross.Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>();
                webBrowserTask.ShowWebPage(address);
            }catch(Exception ex)
            {
                _log?.Trace(ex.Message);
            }
        }

        public virtual void NavigateLocation(string address)
        {
            Browse(address);
            
        }

        public virtual void WhatsApp(string whatsapp)
        {
           if(whatsapp.Contains("wa.me"))
            {
                Browse(whatsapp);
            }
            else
            {
                var phone = whatsapp.Replace("-", "").Replace("+", "").Replace("(", "").Replace(")", "").Replace(" ", "");
                string url = "https://wa.me/" + phone;
                Browse(url);
            }
           
        }

        public virtual void SendEmail(string emailAddress)
        {
            var mail = MvvmCross.Mvx.IoCProvider.Resolve<IMvxComposeEmailTaskEx>();
            // Nothing happens when email is unavailable or the address is null or empty.
            if (mail.CanSendEmail && !string.IsNullOrEmpty(emailAddress))
            {
                mail.ComposeEmail(emailAddress);
            }
        }


    }
}
