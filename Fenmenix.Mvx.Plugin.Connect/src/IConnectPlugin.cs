/*
 * Contract for reaching out from the app by phone call, email, web page, WhatsApp or location
 * navigation, each given as strings.
 */
namespace Fenmenix.Mvx.Plugin.Connect
{
    public interface IConnectPlugin
    {
        void MakeCall(string name, string number);
        void SendEmail(string emailAddress);
        void Browse(string address);
        void WhatsApp(string address);
        void NavigateLocation(string address);
    }
}
