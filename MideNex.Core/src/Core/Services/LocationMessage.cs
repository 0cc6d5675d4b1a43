/*
 * Two messenger message types: one carries a Location, the other an error code string, and each
 * value is set only through the constructor.
 */
using MvvmCross.Plugin.Messenger;
using Location = Xamarin.Essentials.Location;

namespace MideNex.Core.Services
{
    public class LocationMessage : MvxMessage
    {
        public LocationMessage(object sender, Location location) : base(sender)
        {
            Location = location;
        }
        public Location Location { get; private set; }    
    }
 
    public class LocationErrorMessage : MvxMessage
    {
        public LocationErrorMessage(object sender, string errorCode) : base(sender)
        {
            ErrorCode = errorCode;
        }
        public string ErrorCode { get; private set; }    
    }
}
