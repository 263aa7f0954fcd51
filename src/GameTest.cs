using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

/// <summary>
/// Test harness that counts elapsed time as the score and passes it to the match service.
/// </summary>
public class GameTest : MonoBehaviour
{
    public float score;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Score grows by one point per second of play.
        score += Time.deltaTime;
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            // Stream score when a Match is in progress
            SkillzCrossPlatform.UpdatePlayersCurrentScore(score);
        }
        GameObject.Find("Score").GetComponent<Text>().text = score.ToString(CultureInfo.InvariantCulture);
    }

    public void Finish()
    {
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            // The final score is only reported while a match is running.
            SkillzCrossPlatform.ReportFinalScore(score);
        }
    }

    public void Abort()
    {
        SkillzCrossPlatform.AbortMatch();
    }
}
