/*
 * Authenticates the local user, then reports the saved best score whether or not authentication
 * succeeded, and opens the leaderboard UI only if it did.
 */
using UnityEngine;
using UnityEngine.Networking;

using UnityEngine.UI;


public class leaderboard : MonoBehaviour
{

    void Start()
    {
      
    }

    public void BestScore()
    {
        Social.localUser.Authenticate(delegate (bool authenticated)
        {
            Social.ReportScore(PlayerPrefs.GetInt("best"), "YOUR_LEADERBOARD_ID", delegate (bool success)
            {
                return;
            });
            if (authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            return;
        });
    }

   
}
