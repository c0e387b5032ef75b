/*
 * Pulses its object about once a second. Each pulse sets alpha to 0.7, then tweens scale to 2 and
 * alpha to 0 over 0.9 seconds, and snaps the scale back to 1 when done.
 */
using UnityEngine;
using DG.Tweening;

public class PoweredUpStereo : MonoBehaviour
{
    float timer;
    bool left;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1)
        {
            transform.DOScale(2, 0.9f).OnComplete(Reset);
            SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
            Color tempColor = new Color(mySprite.color.r, mySprite.color.g, mySprite.color.b, 0.7f);
            mySprite.color = tempColor;
            GetComponent<SpriteRenderer>().DOColor(new Color(tempColor.r, tempColor.g, tempColor.b, 0.0f), 0.9f);
            // The tween lasts 0.9 seconds and pulses are more than a second apart, so each pulse
            // finishes before the next begins.
            timer = 0;

            if (left == true)
            {
                left = false;
            }
            else
            {
                left = true;
            }
        }
    }

    public void Reset()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }
}
