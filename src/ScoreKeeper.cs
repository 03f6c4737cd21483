using UnityEngine;

public class ScoreKeeper : MonoBehaviour {
    // Functions globally and should not be destroyed between different scenes
    public static int score;
    public static int scoreOnLevelLoaded;
    public static int lastLevelLoaded = -1;

    /// <summary>
    /// Level 0 clears the score; reloading the same level restores the score it had when that level
    /// was last entered.
    /// </summary>
    void OnLevelWasLoaded (int level) {   // reset Score on restart, after that do nothing

        //main menu, game restart -> reset score
        if (level == 0) {                
            score = 0;           
        }

        //level restart since level was last loaded in
        if (level == lastLevelLoaded) {
            score = scoreOnLevelLoaded;
        }

        // Every load records its entry score, so a restart rolls back to the most recent entry.
        scoreOnLevelLoaded = score;
        lastLevelLoaded = level;
    }
}
