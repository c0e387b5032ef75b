/*
 * Keeps the game's saved progress and settings in Unity PlayerPrefs, under the string keys
 * declared as constants below. On Start, if the initialization marker is missing, every key is
 * deleted and defaults are written: mission 0 unlocked, current mission 0, a playlist of three
 * zero entries, and music and sound on. Mission, character and song unlocks are checked by whether
 * the key exists, so any stored value counts as unlocked. Numbered keys are a prefix plus a
 * number, so mission 3 becomes "MISSION3" and its high score "MISSION_HIGH_3".
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public const string TRUE = "TRUE";
    public const string FALSE = "FALSE";

    public const string INITIALIZED_STRING = "GAME_INITIALIZED";

    /// <summary>
    /// Holds the current mission number when used alone, and serves as the prefix of the
    /// per-mission keys "MISSION0", "MISSION1" and so on.
    /// </summary>
    public const string MISSION_STRING = "MISSION";
    public const string MISSION_HIGH = "MISSION_HIGH_";

    /// <summary>
    /// Passed as keys to UnlockCharacter and CharacterIsUnlocked.
    /// </summary>
    public const string C_UNLOCKED_BUNNY = "C_UNLOCKED_BUNNY";
    public const string C_UNLOCKED_PONYBOY = "C_UNLOCKED_PONYBOY";
    public const string C_UNLOCKED_BLAKE = "C_UNLOCKED_BLAKE";
    public const string C_UNLOCKED_BEE = "C_UNLOCKED_BEE";
    public const string C_UNLOCKED_JACY = "C_UNLOCKED_JACY";
    public const string C_UNLOCKED_STEVE = "C_UNLOCKED_STEVE";
    public const string C_UNLOCKED_AVIVA = "C_UNLOCKED_AVIVA";
    public const string C_UNLOCKED_MURDOCK = "C_UNLOCKED_MURDOCK";
    public const string C_UNLOCKED_SEPHI = "C_UNLOCKED_SEPHI";

    public const string RESOLUTION_SET = "RESOLUTION_SET";
    public const string RESOLUTION_DONTREMIND = "RESOLUTION_DONTREMIND";

    public const string SONGNUMBERUNLOCKED = "SONGNUMBERUNLOCKED";

    public const string SAVEDPLAYLIST1 = "SAVEDPLAYLIST1";
    public const string SAVEDPLAYLIST2 = "SAVEDPLAYLIST2";
    public const string SAVEDPLAYLIST3 = "SAVEDPLAYLIST3";

    public const string STARSCOUNT = "STARSCOUNT";


    public const string MUSICENABLED = "MUSICENABLED";
    public const string SOUNDENABLED = "SOUNDENABLED";


    /// <summary>
    /// HasBeenInitialized is false on first launch, or whenever the marker key is gone, and
    /// ClearAllData then wipes and re-seeds every stored value.
    /// </summary>
    public void Start()
    {
        if (!HasBeenInitialized())
        {
            ClearAllData();
        }
    }

    /// <summary>
    /// If the key is missing, 1 is written and true is returned, so the first read stores the
    /// default. Any stored value other than 1 reads as off.
    /// </summary>
    public bool GetMusicEnabled()
    {
        if (PlayerPrefs.HasKey(MUSICENABLED))
            return PlayerPrefs.GetInt(MUSICENABLED) == 1;
        SaveMusicEnabled(true);
        return true;
    }

    public bool GetSoundEnabled()
    {
        if (PlayerPrefs.HasKey(SOUNDENABLED))
        {
            return PlayerPrefs.GetInt(SOUNDENABLED) == 1;
        }    
            
        SaveSoundEnabled(true);
        return true;
    }

    public void SaveMusicEnabled(bool on)
    {
        if (on)
            PlayerPrefs.SetInt(MUSICENABLED, 1);
        else
            PlayerPrefs.SetInt(MUSICENABLED, 0);
    }

    public void SaveSoundEnabled(bool on)
    {
        if (on)
            PlayerPrefs.SetInt(SOUNDENABLED, 1);
        else
            PlayerPrefs.SetInt(SOUNDENABLED, 0);
    }

    /// <summary>
    /// Returns 0 when no resolution has been saved. What each number means is up to the caller.
    /// </summary>
    public int GETRESOLUTION()
    {
        if (PlayerPrefs.HasKey(RESOLUTION_SET))
            return PlayerPrefs.GetInt(RESOLUTION_SET);
        else
            return 0;
    }

    public void SETDONTREMIND(bool on)
    {
        if (on)
            PlayerPrefs.SetInt(RESOLUTION_DONTREMIND, 1);
        else
            PlayerPrefs.SetInt(RESOLUTION_DONTREMIND, 0);
    }

    public bool GET_DONTREMIND()
    {
        if (!PlayerPrefs.HasKey(RESOLUTION_DONTREMIND))
            return false;
        return PlayerPrefs.GetInt(RESOLUTION_DONTREMIND) == 1;
    }

    public void SETRESOLUTION(int n)
    {
        PlayerPrefs.SetInt(RESOLUTION_SET, n);
    }    

    #region CURRENT MISSION
    /// <summary>
    /// If the key is missing, 0 is stored and returned, so later reads find the key.
    /// </summary>
    public int LoadCurrentMission()
    {
        if (PlayerPrefs.HasKey(MISSION_STRING))
        {
            return PlayerPrefs.GetInt(MISSION_STRING);
        }
        PlayerPrefs.SetInt(MISSION_STRING, 0);
        return 0;
    }

    public void SaveCurrentMission(int i)
    {
        PlayerPrefs.SetInt(MISSION_STRING, i);
    } 
    
    /// <summary>
    /// Mission 0 counts as unlocked even with no key. For other missions only the key's presence
    /// matters, not its value.
    /// </summary>
    public bool MissionUnlocked(int i)
    {
        if (i == 0)
            return true;

        string s = GetMissionStringForLevel(i);
        return PlayerPrefs.HasKey(s);
    }

    public void SetMissionUnlocked(int i)
    {
        PlayerPrefs.SetInt(GetMissionStringForLevel(i), 1);
    }

    /// <summary>
    /// Writes the same key that SetMissionUnlocked writes, so the rating replaces the unlock value
    /// of 1. Saving a rating also makes the mission read as unlocked.
    /// </summary>
    public void SaveMissionRating(int mission, int rating)
    {
        PlayerPrefs.SetInt(GetMissionStringForLevel(mission), rating);
    }

    public string GetMissionStringForLevel(int i)
    {
        return MISSION_STRING + i.ToString();
    }
    #endregion

    #region CLEAR/INITIALIZATION
    /// <summary>
    /// DeleteAll runs first so the defaults written after it survive. SetAsInitialized stops Start
    /// from clearing the data again on the next launch.
    /// </summary>
    public void ClearAllData()
    {
        PlayerPrefs.DeleteAll();
        SetMissionUnlocked(0);
        Clear_JUSTCOMPLETEDMISSION();
        SaveCurrentMission(0);
        SetAsInitialized();
        DefaultPlaylist();
        SaveMusicEnabled(true);
        SaveSoundEnabled(true);
    } 

    public bool HasBeenInitialized()
    {
        return PlayerPrefs.HasKey(INITIALIZED_STRING);
    }

    public void SetAsInitialized()
    {
        PlayerPrefs.SetInt(INITIALIZED_STRING, 1);
    }
    #endregion

    #region CHARACTERS
    public void UnlockCharacter(string s)
    {
        PlayerPrefs.SetInt(s, 1);
    }

    public bool CharacterIsUnlocked(string s)
    {
        return PlayerPrefs.HasKey(s);
    }
    #endregion

    #region JUST COMPLETED MISSION
    public void Set_JUSTCOMPLETEDMISSION()
    {
        PlayerPrefs.SetInt("JUSTCOMPLETEDMISSION", 1);
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so this reads false until Set_JUSTCOMPLETEDMISSION runs.
    /// </summary>
    public bool Check_JUSTCOMPLETEDMISSION()
    {
        return PlayerPrefs.GetInt("JUSTCOMPLETEDMISSION") == 1;
    }

    public void Clear_JUSTCOMPLETEDMISSION()
    {
        PlayerPrefs.SetInt("JUSTCOMPLETEDMISSION", 0);
    }
    #endregion

    #region HIGH SCORE
    /// <summary>
    /// Overwrites the stored value without comparing it to the old one, so any check for a higher
    /// score has to happen before this call.
    /// </summary>
    public void SaveMissionHigh(int mission, int score)
    {
        PlayerPrefs.SetInt(MISSION_HIGH + mission.ToString(), score);
    }

    public int GetMissionHigh(int mission)
    {
        if (PlayerPrefs.HasKey(MISSION_HIGH + mission.ToString()))
            return PlayerPrefs.GetInt(MISSION_HIGH + mission.ToString());
        return 0;
    }
    #endregion

    #region SONGS
    public bool GetSongUnlocked(int song)
    {
        return PlayerPrefs.HasKey(SONGNUMBERUNLOCKED + song.ToString());
    }

    public void UnlockSong(int song)
    {
        PlayerPrefs.SetInt(SONGNUMBERUNLOCKED + song.ToString(), 1);
    }
    #endregion

    #region STARS
    public int GetStars()
    {
        if (PlayerPrefs.HasKey(STARSCOUNT))
            return PlayerPrefs.GetInt(STARSCOUNT);
        else
            return 0;
    }
    /// <summary>
    /// Reads, adds and writes back. For example, 5 stored plus 3 new stores 8. A negative argument
    /// lowers the count.
    /// </summary>
    public void AddStars(int newStars)
    {
        int globalStars = GetStars();
        globalStars = globalStars + newStars;
        PlayerPrefs.SetInt(STARSCOUNT, globalStars);
    }
    #endregion

    #region PLAYLIST
    /// <summary>
    /// Only the first slot's key is checked. Slots 2 and 3 read as 0 when missing, because GetInt
    /// returns 0 for a missing key. The list always has three entries.
    /// </summary>
    public List<SongType> LoadPlaylist()
    {
        List<SongType> songs = new List<SongType>();
        if (!PlayerPrefs.HasKey(SAVEDPLAYLIST1))
        {
            DefaultPlaylist();
        }
        songs.Add((SongType)PlayerPrefs.GetInt(SAVEDPLAYLIST1));
        songs.Add((SongType)PlayerPrefs.GetInt(SAVEDPLAYLIST2));
        songs.Add((SongType)PlayerPrefs.GetInt(SAVEDPLAYLIST3));

        return songs;
    }

    /// <summary>
    /// Indexes 0 to 2, so the list needs at least three songs. Any entries after the third are not
    /// saved.
    /// </summary>
    public void SavePlaylist(List<Song> songs)
    {
        PlayerPrefs.SetInt(SAVEDPLAYLIST1, (int)songs[0].songType);
        PlayerPrefs.SetInt(SAVEDPLAYLIST2, (int)songs[1].songType);
        PlayerPrefs.SetInt(SAVEDPLAYLIST3, (int)songs[2].songType);
    } 

    /// <summary>
    /// Sets all three slots to 0, which LoadPlaylist turns into SongType value 0.
    /// </summary>
    private void DefaultPlaylist()
    {
         PlayerPrefs.SetInt(SAVEDPLAYLIST1, 0);
        PlayerPrefs.SetInt(SAVEDPLAYLIST2, 0);
        PlayerPrefs.SetInt(SAVEDPLAYLIST3, 0);
    }
    #endregion
}
