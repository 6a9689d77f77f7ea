/*
 * Records every event as a screen view through GoogleAnalytics.instance.LogScreen and appends an
 * optional parameter in square brackets; the constants hold shared event titles.
 */
using UnityEngine;

public class GAnalyticsPlugin{
    public const string INIT_GAME = "MathUp Init";
    public const string CORRECT_ECU = "Correct Equation";
    public const string HIGHSCORE_BEAT = "Highscore Beat";
    public const string CHALLENGE_PASS_ID = "Challenge Pass";
    public const string SHOW_INVITE_FRIENDS = "Showing Invite Friends PopUp";
    public const string YES_INVITE_FRIENDS = "Invite Response: Yes";
    public const string NO_INVITE_FRIENDS = "Invite Response: No";
    public const string DAA_INVITE_FRIENDS = "Invite Response: Dont Ask Again";


    public void LogEvent(string eventTitle) {
        GoogleAnalytics.instance.LogScreen(eventTitle);
    }

    /// <summary>
    /// For example, LogEvent("Setting SoftCash", "desordenados.small.ice") records "Setting
    /// SoftCash [desordenados.small.ice]".
    /// </summary>
    public void LogEvent(string eventTitle, string parameter) {
        GoogleAnalytics.instance.LogScreen(eventTitle + " ["+parameter+"]");
    }

    public void LogGoToScreenEvent(string screen) {
        GoogleAnalytics.instance.LogScreen("GoToScreen: [" + screen + "]");
    }

}
