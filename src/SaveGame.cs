/*
 * Keeps a player's lasting record (high score, best number and level) and the state of a game in
 * progress, and stores both in Unity PlayerPrefs as integers. Save writes each property under a
 * fixed key, and Load reads the same keys back into this instance, so the two key lists must
 * match. Reset clears the in-progress fields and the mute flag, then saves at once.
 */
using UnityEngine;

public class SaveGame
{
    public string playerName = string.Empty;

    public SaveGame() { }

    public int HighScore { get; set; }
    public int MaxNumber { get; set; }
    public int LevelId { get; set; }
    public int GamePoint { get; set; }
    public int GameTimeCount { get; set; } = 0;
    public int GameMaxNumber { get; set; }
    public int GameLevelId { get; set; }
    public bool IsSavedGame { get; set; }
    public bool IsMute { get; set; }
    public bool LastChanceUsed { get; set; } = false;
    /// <summary>
    /// Returns a new default instance and leaves this one unchanged, so the caller must use the
    /// returned object.
    /// </summary>
    public SaveGame InitGame()
    {
        return new SaveGame
        {
            playerName = "Guest",
            HighScore = 0,
            LevelId = 0,
            MaxNumber = 0,

            GamePoint = 0,
            GameTimeCount = 0,
            GameMaxNumber = 0,
            GameLevelId = 0,
            IsSavedGame = false,
            IsMute = false,
            LastChanceUsed = false
           
        };
    }
    public void Reset()
    {
        GamePoint = 0;
        GameMaxNumber = 0;
        GameLevelId = 0;
        GameTimeCount = 0;
        IsSavedGame = false;
        IsMute = false;
        LastChanceUsed = false;
        Save();
    }
   
    public  void Save()
    {
        PlayerPrefs.SetInt("GamePoint", GamePoint);
        // GameMaxNumber is written under the key "GameBallCount", and Load reads that same key
        // back.
        PlayerPrefs.SetInt("GameBallCount", GameMaxNumber);
        PlayerPrefs.SetInt("GameLevelId", GameLevelId);
        PlayerPrefs.SetInt("GameTimeCount", GameTimeCount);
        // Booleans are stored as 1 or 0, and Load treats any value other than zero as true.
        PlayerPrefs.SetInt("IsSavedGame", IsSavedGame ? 1 : 0);
        PlayerPrefs.SetInt("IsMute", IsMute ? 1 : 0);
        PlayerPrefs.SetInt("LastChanceUsed", LastChanceUsed ? 1 : 0);
        PlayerPrefs.SetInt("HighScore", HighScore);
        PlayerPrefs.SetInt("MaxNumber", MaxNumber);
        PlayerPrefs.SetInt("LevelId", LevelId);
    }
   
    public  SaveGame Load()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so loading before any save gives zeros
        // and false flags.
        GamePoint = PlayerPrefs.GetInt("GamePoint");
        GameMaxNumber = PlayerPrefs.GetInt("GameBallCount");
        GameLevelId = PlayerPrefs.GetInt("GameLevelId");
        GameTimeCount = PlayerPrefs.GetInt("GameTimeCount");
        IsSavedGame = PlayerPrefs.GetInt("IsSavedGame") != 0;
        IsMute = PlayerPrefs.GetInt("IsMute") != 0;
        LastChanceUsed = PlayerPrefs.GetInt("LastChanceUsed") != 0;

        HighScore = PlayerPrefs.GetInt("HighScore");
        MaxNumber = PlayerPrefs.GetInt("MaxNumber");
        LevelId = PlayerPrefs.GetInt("LevelId");
       
        return this;
    }
}
