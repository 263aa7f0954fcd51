// Stand-in for the Skillz match service (SkillzCrossPlatform), which needs Skillz's app and
// servers. It keeps in memory whether a match is in progress (the host starts one), the score last
// streamed and the final score reported.
using System.Collections;

/// <summary>
/// The match service's calls that the game makes.
/// </summary>
public static class SkillzCrossPlatform
{
    public static bool matchInProgress;
    public static float? streamedScore;
    public static float? finalScore;
    public static Hashtable matchRules = new Hashtable();

    public static bool IsMatchInProgress()
    {
        return matchInProgress;
    }

    public static void UpdatePlayersCurrentScore(float score)
    {
        streamedScore = score;
    }

    /// <summary>
    /// Reports the final score, which ends the match.
    /// </summary>
    public static void ReportFinalScore(float score)
    {
        finalScore = score;
        matchInProgress = false;
    }

    public static void AbortMatch()
    {
        matchInProgress = false;
    }

    public static Hashtable GetMatchRules()
    {
        return matchRules;
    }
}
