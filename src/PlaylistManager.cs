/*
 * Drives the playlist screen: Open rebuilds one song selector per slot, unlocks songs the player's
 * stars can afford, clears the playlist and refills it from saved data. AddSongToPlaylist appends
 * a song and writes it into the next numbered text line. Once every line is filled the save button
 * is enabled, and SaveAndClosePlaylist stores the list and switches to beach music.
 * currentPlaylist and the playlist text lines share one order, so entry k shows on line k.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlaylistManager : MonoBehaviour
{
    public DataManager data;
    public OvermapController overmapController;
    public GameObject songSelectorPrefab;
    public Transform[] slots;
    public List<Song> currentPlaylist;
    public List<SongSelector> songSelectors;
    public List<Song> allGameSongs;
    public TextMeshProUGUI[] playlist;
    public Button saveButton;
    public GameObject readyToGoText;

    /// <summary>
    /// Selectors are rebuilt on every open, one per slot, with slot i showing song i, and the
    /// previous ones are destroyed; allGameSongs must hold at least as many songs as there are slots.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        if (songSelectors != null)
        {
            foreach (SongSelector old in songSelectors)
            {
                Destroy(old.gameObject);
            }
        }
        songSelectors = new List<SongSelector>();

        for(int i = 0; i < slots.Length; i++)
        {
            GameObject newSong = Instantiate(songSelectorPrefab, slots[i]);
            songSelectors.Add(newSong.GetComponent<SongSelector>());
            newSong.GetComponent<SongSelector>().Init(allGameSongs[i], this);
        }
        
        UnlockUnlockedSongs();
        ClearPlaylist();
        LoadCurrentPlaylist();
    }

    void LoadCurrentPlaylist()
    {
        List<SongType> toLoad = data.LoadPlaylist();
        // Each text line takes the saved entry at the same index and matches it to the first song
        // of that type. toLoad must hold at least as many entries as there are lines, and an entry
        // with no matching song adds nothing.
        for(int i = 0; i < playlist.Length; i++)
        {
            foreach(Song s in allGameSongs)
            {
                if(toLoad[i] == s.songType)
                {
                    AddSongToPlaylist(s);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// For each selector, the song is first unlocked if the stars cover its cost. Then data's
    /// unlocked flag for that index decides whether the selector is unlocked.
    /// </summary>
    void UnlockUnlockedSongs()
    {
        for (int i = 0; i < songSelectors.Count; i++)
        {
            TryToUnlockSong(i);

            if (data.GetSongUnlocked(i) == true)
            {
                songSelectors[i].Unlock();
            }
        }
    }

    void TryToUnlockSong(int i)
    {
        // The comparison is inclusive: with 10 stars, a song costing 10 unlocks.
        if (data.GetStars() >= allGameSongs[i].starCost)
        {
            UnlockSong(i);
        }
    }
    
    public void UnlockSong(int i)
    {
        data.UnlockSong(i);
    }

    public void ClearPlaylist()
    {
        currentPlaylist = new List<Song>();

        foreach(SongSelector ss in songSelectors)
        {
            ss.SetCheck(false);
        }

        for(int i = 0; i < playlist.Length; i++)
        {
            playlist[i].text = (i+1).ToString() + ".";
        }

        saveButton.interactable = false;
        readyToGoText.SetActive(false);
    }

    public bool AddSongToPlaylist(Song newSong)
    {
        // A full playlist rejects the song with a step sound and returns false without changing
        // anything.
        if(currentPlaylist.Count == playlist.Length)
        {
            SoundManager sm = FindObjectOfType<SoundManager>();
            sm.PlaySound(sm.step, 0.75f);
            return false;
        }
        
        bool success = false;
        if(currentPlaylist.Count < playlist.Length)
        {
            currentPlaylist.Add(newSong);

            // With two songs already added, c becomes 3 and the new song fills line index 2 as "3.
            // name".
            int c = currentPlaylist.Count;
            playlist[c-1].text = c.ToString() + ". " + newSong.properName;
            success = true;
        }

        // Filling the last line enables saving and plays click2. The button stays disabled for a
        // partial list, and ClearPlaylist disables it again.
        if(currentPlaylist.Count == playlist.Length)
        {
            saveButton.interactable = true;
            readyToGoText.SetActive(true);
            SoundManager sm = FindObjectOfType<SoundManager>();
            sm.PlaySound(sm.click2, 0.75f);
        }

        return success;
    }

    public void SaveAndClosePlaylist()
    {
        data.SavePlaylist(currentPlaylist);
        gameObject.SetActive(false);
        SoundManager sm = FindObjectOfType<SoundManager>();
        sm.StopMusic();
        sm.PlayMusic(sm.beach);
    }
}
