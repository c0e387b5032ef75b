/*
 * Makes a sprite blink by counting rendered frames, not elapsed time. Every eleventh frame it
 * flips between full opacity and 0.7 opacity, using a pale red tint when red is set and plain
 * white otherwise.
 */
using DG.Tweening;
using UnityEngine;

public class BlinkRepeatedly : MonoBehaviour
{
    int counter;
    int max = 10;
    bool on;
    float alphaValue = 1f;

    public bool red;

    public SpriteRenderer mySprite;

    // Update is called once per frame
    public void Update()
    {
        counter++;
        // The counter must pass max before it resets, so with max 10 the toggle fires on the 11th
        // frame. The blink rate therefore depends on frame rate.
        if (counter > max)
        {
            counter = 0;
            if (on)
            {
                on = false;
                if (red){
                    mySprite.color = new Color(1, 0.75f, 0.75f, 1f);
                } else {
                    mySprite.color = new Color(1, 1, 1, 1f);
                }
            } else
            {
                on = true;
                if (red){
                    mySprite.color = new Color(1, 0.75f, 0.75f, 0.7f);
                } else {
                    mySprite.color = new Color(1, 1, 1, 0.7f);
                }
            }
        }
    }
}
