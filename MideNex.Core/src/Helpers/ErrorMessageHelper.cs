/*
 * Builds user-facing Dutch error texts. ShowErrorMessage first checks the device connection and
 * returns a fixed offline message when there is none. Otherwise it returns a generic failure
 * sentence with the given action phrase inserted. The Action fields below are phrases worded to
 * fill that slot.
 */
using Plugin.Connectivity;

namespace MideNex.Helpers
{
    public static class ErrorMessageHelper
    {
        public static string ShowErrorMessage(string action)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return "Het lijkt erop dat je momenteel niet online bent. Controleer de verbinding.";
            }

            return $"Door een onbekende fout is het op dit moment niet mogelijk om {action}. Probeer het later nogmaals.";
        }


        /// <summary>
        /// Each phrase completes the clause "niet mogelijk om {action}", so any new phrase must
        /// read as an infinitive clause ending in "te" plus a verb.
        /// </summary>
        public static string ActionShowAwards = "jouw awards te tonen";
        public static string ActionShowAward = "jouw award te tonen";
        public static string ActionGetData = "de gegevens op te halen";
        public static string ActionShowClubInfo = "clubinformatie te tonen";
        public static string ActionShowCourseInfo = "baaninformatie op te halen";
        public static string ActionGetFriends = "jouw vrienden op te halen";
        public static string ActionGetNotifications = "berichten op te halen";
        public static string ActionGetProfile = "jouw profiel op te halen";
        public static string ActionGetScoreCard = "de scorekaart op te halen";
        public static string ActionGetHoles = "de holes op te halen";
        public static string ActionGetTees = "de tee's op te halen";
        public static string ActionGetTimeline = "de tijdlijn op te halen";
    }
}
