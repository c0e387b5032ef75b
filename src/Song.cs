/*
 * Holds the data for one playable song: its text, cost and music. It forwards Tick, MyBehavior,
 * MyPowerup and ExitActions to an optional SongBehavior, and each does nothing when no behavior is
 * set.
 */
using UnityEngine;

public class Song : MonoBehaviour
{
    public SongType songType;
    public string properName;
    public string description;
    public string horseyAnnouncement;
    public string clickOnKaraoke;
    public string clickOnKaraokeWorked;
    public int starCost;
    public bool locked;
    public int length;
    public int volume;
    public AudioClip myMusic;

    public SongBehavior myBehavior;

    public int GetLength()
    {
        // length is a code, not a count: -1 gives 15, 1 gives 30 and any other value gives 20.
        if(length == -1) { return 15; }
        if(length == 1) { return 30; }
        return 20;
    }

    public void Tick()
    {
        if(myBehavior != null)
        {
            myBehavior.Tick();
        }
    }

    public void MyBehavior()
    {
        if (myBehavior != null)
        {
            myBehavior.MyActions();
        }
    }

    public void MyPowerup()
    {
        if (myBehavior != null)
        {
            myBehavior.PowerUpActions();
        }
    }

    public void ExitActions()
    {
        if(myBehavior != null)
        {
            myBehavior.ExitActions();
        }
    }
}
