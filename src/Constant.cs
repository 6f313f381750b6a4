/*
 * Keeps the game's round state, its PlayerPrefs key names and its leaderboard IDs as public static
 * fields, so any script reads and writes them with no instance. Two instance lists are the only
 * per-object data. ResetValue and Continue both put the spawner position, click check, leaf index
 * and start, game-over and leaf-finish flags back to their starting values.
 */
using UnityEngine;
using System.Collections.Generic;
public class Constant : MonoBehaviour {
	public static int checkOnceClick;
	public static bool isGameOver;
	public static bool isGameStart;
	public static int numJump;
	public static int numJumpOnFinish; 
	public static bool isLeafFinish;

	public List<bool> stageOfLeaf = new List<bool> ();
	public List<GameObject> leafSpawner = new List<GameObject> ();
	public static float spawnerXPos = -1.45f;
	public static float spawnerYPos = 5.5f;

	public static int indexOfLeaf = 1;

	public static string levelKey = "classic";
	public static string soundKey = "sound";
	//Key of Score
    public static string ClassicKey = "classicMode";
    public static string TimeTrialKey = "timeMode";

	public static int numMaxJump = 600;

	public static string leaderboardClassicID = "classic_211093";
	public static string leaderboardTimeTrialID = "timetrial_211093";

    /// <summary>
    /// PlayerPrefs keys that ControlManager.Reset sets back to 0.
    /// </summary>
    public static string cls_num1 = "classicNum1";
    public static string time_num1 = "timeNum1";
    /// <summary>
    /// Starts a fresh round: the two jump counters are zeroed along with everything Continue
    /// resets.
    /// </summary>
    public static void ResetValue()
    {
        spawnerXPos = -1.45f;
        spawnerYPos = 5.5f;
        checkOnceClick = 0;
        indexOfLeaf = 1;
        isGameOver = false;
        isGameStart = false;
        numJump = 0;
        numJumpOnFinish = 0;
        isLeafFinish = false;
    }

    /// <summary>
    /// Unlike ResetValue, this leaves numJump and numJumpOnFinish untouched, so jump counts carry
    /// over into the resumed round.
    /// </summary>
    public static void Continue()
    {
        spawnerXPos = -1.45f;
        spawnerYPos = 5.5f;
        checkOnceClick = 0;
        indexOfLeaf = 1;
        isGameOver = false;
        isGameStart = false;
        isLeafFinish = false;
    }
}
