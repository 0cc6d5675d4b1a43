/*
 * Analytics constants: separate tracking IDs for development and production, a dispatch interval
 * of 20, and display names for four account screens.
 */
namespace MideNex.Core.Constants
{
    public class GoogleAnalytics
    {
        public const string TRACKING_ID_DEV = "YOUR_DEV_TRACKING_ID";
        public const string TRACKING_ID_PROD = "YOUR_PROD_TRACKING_ID";
        public const int DispatchInterval = 20;

        public GoogleAnalytics()
        {
        }

        public class Screens
        {
            public const string Registration = "Registration";
            public const string ChoosePassword = "Choose Password";
            public const string Login = "Login";
            public const string ForgotPassword = "Forgot Password";
        }
    }
}
