/*
 * Idle animation for the map knight. Update counts frames while no jump is playing and, once the
 * count passes 40, starts a one-second hop with a random wobble. Counting resumes only after
 * finishJump clears the flag.
 */
using UnityEngine;
using DG.Tweening;

public class OvermapKnight : MonoBehaviour
{
    bool animating;
    bool direction;
    int delay;

    public DialogueManager dialogue;
    public SpriteRenderer mySprite;

    
    public void Update()
    {
        if(animating)  {
            
        } else {
            delay++;
        }
        if(delay > 40)
        {
            delay = 0;
            StartAJump();
        }
    }

    void StartAJump()
    {
        animating = true;
        // The integer range gives a wobble of -25 to 24 degrees.
        Vector3 punch = new Vector3(0, 0, Random.Range(-25, 25));
        mySprite.transform.DOLocalJump(mySprite.transform.localPosition, 0.35f,  1, 1).OnComplete(finishJump);
        mySprite.transform.DOPunchRotation(punch, 0.8f, 5, 0.3f);
    }

    public void finishJump()
    {
        animating = false;
    }

    public void MoveToPosition(Vector2 newPos)
    {

    }
}
