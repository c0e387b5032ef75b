/*
 * Runs the level's song sequence. LoadCurrentPlaylist turns the saved song types into song copies
 * and per-song lengths stored on the game controller. PlaySongNumber switches to song n: it runs
 * the previous song's exit actions, then the announcement, music, new behavior and karaoke
 * power-up. Songs 1 and 2 fade in the day and night overlays.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SongManager : MonoBehaviour
{
    public List<Song> allGameSongs;
    public List<Song> currentPlaylist;
    public Song currentSong;

    public GameController gc;
    public DataManager data;

    public SpriteRenderer daySprite;
    public SpriteRenderer nightSprite;
    public SoundManager soundManager;

    public void LoadCurrentPlaylist()
    {
        List<SongType> toLoad = data.LoadPlaylist();
        gc.songLengths = new List<int>();
        for (int i = 0; i < toLoad.Count; i++)
        {
            foreach (Song s in allGameSongs)
            {
                if (toLoad[i] == s.songType)
                {
                    // Each song is instantiated, so playlist entries are separate objects from the
                    // prefab list. A saved type with no match is skipped, which keeps songLengths
                    // aligned with currentPlaylist.
                    GameObject newS = Instantiate(s.gameObject);
                    currentPlaylist.Add(newS.GetComponent<Song>());
                    
                    float myTime = newS.GetComponent<Song>().GetLength();
                    // A length of 20 with missionLengthBonus 0.5 gives 30, and the result is
                    // truncated toward zero.
                    int myFinalTime = (int)(myTime + (myTime * gc.mission.missionLengthBonus));
                    gc.songLengths.Add(myFinalTime);
                    break;
                }
            }
        }
    }

    public void PlaySongNumber(int n, bool playMessage = true)
    {
        if (gc.currentSong != null)
        {
            gc.currentSong.ExitActions();
        }

        Song newSong = currentPlaylist[n];
        gc.currentSong = newSong;

        if(playMessage == true)
        {
            gc.PlayInfo(newSong.horseyAnnouncement);
        }

        // The text ends with ")" and "(Song n/3)" with the total fixed at 3. n is zero-based, so
        // song 0 shows as 1/3.
        gc.ui.SongInformation(newSong.properName, newSong.description + ")\n(Song " + (n + 1).ToString() + "/3)");
        PlayMusic(newSong, n);

        if (newSong.GetComponent<Song>().myBehavior != null)
        {
            newSong.myBehavior.MyActions();
        }

        if (gc.theKaraokeMachine != null)
        {
            // Music tiles are recreated for the new song before the power-up, and the power-up
            // only applies while the machine is active.
            gc.theKaraokeMachine.GetComponent<KaraokeMachine>().CreateMyMusicTiles();
            if (gc.theKaraokeMachine.GetComponent<KaraokeMachine>().active == true)
            {
                newSong.MyPowerup();
            }
        }
        
        if (n == 1)
        {
            FadeInDay();
        }

        if (n == 2)
        {
            FadeInNight();
        }
    }

    void FadeInDay()
    {
        daySprite.DOColor(new Color(1, 1, 1, 1), 3);
    }

    void FadeInNight()
    {
        nightSprite.DOColor(new Color(1, 1, 1, 1), 3);
    }

    void PlayMusic(Song s, int n)
    {
        // The third song (n == 2) always restarts at pitch 1.12. The others play at normal pitch
        // and are not restarted when their clip is already playing.
        if(n == 2)
        {
            soundManager.theMusic.pitch = 1.12f;
        } else
        {
            soundManager.theMusic.pitch = 1f;
            if(soundManager.theMusic.clip == s.myMusic)
            {
                return;
            }
        }
        soundManager.PlayMusic(s.myMusic);
    }
}
