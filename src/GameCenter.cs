/*
 * Signs the local user in to the platform social service when Start runs and logs whether that
 * worked. ReportScore posts a score to the leaderboard ID it is given and logs the result once the
 * callback fires.
 */
using UnityEngine;
using GooglePlayGames;

public class GameCenter : MonoBehaviour {
	static System.Action<bool> ag;
    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public void ReportScore(long score, string leaderboardID) {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
        // The result arrives later through the callback, so ReportScore returns before the report
        // is done.
        Social.ReportScore(score, leaderboardID, success => {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

    

}
