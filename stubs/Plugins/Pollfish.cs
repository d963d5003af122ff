// Stand-in of the Pollfish survey SDK: the survey events, and a shown survey completes (or, when a test says so, is left) at once.
using System;

namespace Plugins.Pollfish
{
    public static class Pollfish
    {
        public static event Action surveyOpenedEvent;
        public static event Action<string> surveyCompletedEvent;
        public static event Action surveyClosedEvent;
        public static event Action<string> surveyReceivedEvent;
        public static event Action surveyNotAvailableEvent;
        public static event Action userRejectedSurveyEvent;

        /// <summary>
        /// Whether the user completes the surveys shown; only a test sets it.
        /// </summary>
        public static bool UserCompletes = true;

        /// <summary>
        /// Shows a survey, which the user opens, completes (unless UserCompletes is off) and closes at once.
        /// </summary>
        public static void ShowPollfish()
        {
            surveyOpenedEvent?.Invoke();
            if (UserCompletes) surveyCompletedEvent?.Invoke(string.Empty);
            surveyClosedEvent?.Invoke();
            PollfishEventListener.surveyCompl = UserCompletes;
        }
    }

    public static class PollfishEventListener
    {
        public static bool surveyCompl;
    }
}
