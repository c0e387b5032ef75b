/*
 * Central audio player. PlaySound spawns a one-shot AudioSource child for each effect, and
 * PlayMusic drives a single looping music source. Both follow the enabled flags read from
 * DataManager. PlaySound and Update share lastClip and timeSinceLastClip to drop the same clip
 * repeating within 0.3 s. They also share the audios list, which PlaySound fills and Update prunes
 * of sources that have stopped. Start must run before PlaySound or Update, since it creates that
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameObject audioSourcePrefab;
    public DataManager data;
    public List<AudioSource> audios;
    public AudioClip step;
    public AudioClip jump;
    public AudioClip powerup1;
    public AudioClip powerup2;
    public AudioClip fanfare1;
    public AudioClip fanfare2;
    public AudioClip cancel;
    public AudioClip click1;
    public AudioClip click2;
    public AudioClip beach;
    public AudioClip spell;
    public AudioClip can;
    public AudioClip chips;
    public AudioClip odette;
    public AudioClip slide;
    public AudioClip something;
    public AudioClip lastClip;
    public float timeSinceLastClip;
    public AudioSource theMusic;
    public void Start()
    {
        audios = new List<AudioSource>();
    }
    /// <summary>
    /// Does nothing while sound is disabled in data, or when the same clip played under 0.3 s ago
    /// and canDouble is false. Otherwise each call instantiates its own AudioSource child, so
    /// overlapping effects don't cut each other off.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume = .75f, bool canDouble = false)
    {
        if (!data.GetSoundEnabled() || ShouldAvoidDoubleClip(clip, canDouble))
        {
            return;
        }
        GameObject newObj = Instantiate(audioSourcePrefab, gameObject.transform);
        AudioSource src = newObj.GetComponent<AudioSource>();
        // Jump and slide get a random pitch between 0.9 and 1.1 so repeats sound varied. Every
        // other clip is set back to pitch 1.
        if (clip == jump || clip == slide)
        {
            src.pitch = Random.Range(.9f, 1.1f);
        }
        else
        {
            src.pitch = 1;
        }
        src.clip = clip;
        src.volume = volume;
        src.loop = false;
        src.Play();
        audios.Add(src);
        LogLatestClip(clip);
    }

    public void PlayMusic(AudioClip clip)
    {
        // The current track stops before the enabled check, so calling this with music disabled
        // also silences whatever was playing.
        theMusic.Stop();
        if (!data.GetMusicEnabled())
        {
            return;
        }
        theMusic.clip = clip;
        theMusic.volume = .7f;
        theMusic.loop = true;
        theMusic.Play();
    }

    public void StopMusic()
    {
        theMusic.Stop();
    }

    private bool ShouldAvoidDoubleClip(AudioClip clip, bool canDouble)
    {
        if (canDouble)
        {
            return false;
        }
        else
        {
            // For example, the same clip requested 0.2 s after the last one is dropped. At 0.3 s
            // or later, or for a different clip, it plays.
            return lastClip == clip && timeSinceLastClip < .3f;
        }
    }

    void LogLatestClip(AudioClip clip)
    {
        lastClip = clip;
        timeSinceLastClip = 0;
    }

    public void Update()
    {
        // The timer advances every frame, before the early return, so the 0.3 s window keeps
        // counting even when no sources are live.
        timeSinceLastClip += Time.deltaTime;
        if (audios.Count < 1) return;
        List<int> indexesReadyForDeletion = new List<int>();
        for (int i = 0; i < audios.Count; i++)
        {
            if (!audios[i].isPlaying)
            {
                indexesReadyForDeletion.Add(i);
            }
        }
        if (indexesReadyForDeletion.Count == 0) return;
        // Removal walks from the end so that smaller indexes stay valid. With sources [a, b, c]
        // where b and c have stopped, k=2 removes c, then k=1 removes b.
        for (int k = audios.Count - 1; k > -1; k--)
        {
            foreach (int index in indexesReadyForDeletion)
            {
                if (k == index)
                {
                    audios.RemoveAt(k);
                }
            }
        }
    }

}
