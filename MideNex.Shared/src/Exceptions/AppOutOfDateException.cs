/*
 * Webservice error built from ErrorCode.AppOutOfDate, which is 426, with a fixed message.
 */
namespace MideNex.Shared.Exceptions
{
    public class AppOutOfDateException : WebserviceException
    {
        public AppOutOfDateException()
            : base(MideNex.Shared.ErrorCode.AppOutOfDate, "App update required")
        {

        }
    }
}
