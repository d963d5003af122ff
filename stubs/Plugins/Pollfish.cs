// Stand-in of the Pollfish survey SDK: the survey events, and a shown survey completes at once.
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
        /// Shows a survey, which the user opens, completes and closes at once.
        /// </summary>
        public static void ShowPollfish()
        {
            surveyOpenedEvent?.Invoke();
            surveyCompletedEvent?.Invoke(string.Empty);
            surveyClosedEvent?.Invoke();
            PollfishEventListener.surveyCompl = true;
        }
    }

    public static class PollfishEventListener
    {
        public static bool surveyCompl;
    }
}
