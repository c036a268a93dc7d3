/*
 * Keeps player preferences and two game-flow events in a lazily created singleton. The properties
 * read or write PlayerPrefs directly, so values persist without being held in the object.
 */
using System;
using UnityEngine;

public class DataManager 
{
    private DataManager()
    {}

    private static DataManager _Instance;

    public static DataManager Instance
    { 
        get
        {
            if (_Instance == null)
            {
                _Instance = new DataManager();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Booleans are stored as 1 or 0, and a missing key reads as 0, so each flag starts false.
    /// </summary>
    public bool DisableSound
    {
        get { return PlayerPrefs.GetInt("DisableSound", 0) == 1; }
        set { PlayerPrefs.SetInt("DisableSound", value ? 1 : 0); }
    }

    public bool DisableMusic
    {
        get { return PlayerPrefs.GetInt("DisableMusic", 0) == 1; }
        set { PlayerPrefs.SetInt("DisableMusic", value ? 1 : 0); }
    }

    public int SelectedCharacterIndex
    {
        // No default is given, so an unset index reads as 0.
        get { return PlayerPrefs.GetInt("SelectedCharacterIndex"); }
        set  { PlayerPrefs.SetInt("SelectedCharacterIndex", value);}
    }

    public bool checkUnlockSwordCharacter
    {
        get { return PlayerPrefs.GetInt("checkUnlockSwordCharacter", 0) == 1; }
        set { PlayerPrefs.SetInt("checkUnlockSwordCharacter", value ? 1 : 0); }
    }

    public bool checkUnlockHammerCharacter
    {
        get { return PlayerPrefs.GetInt("checkUnlockHammerCharacter", 0) == 1; }
        set { PlayerPrefs.SetInt("checkUnlockHammerCharacter", value ? 1 : 0); }
    }

    public event Action PlayGame;
    /// <summary>
    /// Write-only trigger: assigning true raises PlayGame if it has subscribers, and assigning
    /// false does nothing.
    /// </summary>
    public bool isPlay
    {
        set
        {
            if (value == true)
            {
                if (PlayGame != null)
                {
                    PlayGame();
                }
            }
        }
    }



    public event Action InforReplay;

    /// <summary>
    /// Any assignment, true or false, raises InforReplay. Time.timeScale is reset to 1 only when at
    /// least one handler is subscribed.
    /// </summary>
    public bool IsReplay
    {
        set
        {
            if (InforReplay != null)
            {
                InforReplay();

                Time.timeScale = 1;
            }
        }
    }
    
    
    
}
