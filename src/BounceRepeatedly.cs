/*
 * Roughly every 1.5 seconds, makes the object hop twice in place, 0.3 units high, over one second.
 */
using DG.Tweening;
using UnityEngine;

public class BounceRepeatedly : MonoBehaviour
{
    float timer;

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1.5f)
        {
            Bounce();
            // Resetting to zero rather than subtracting 1.5 drops the leftover time, so the real
            // interval is slightly over 1.5 seconds.
            timer = 0;
        }
    }

    void Bounce()
    {
        transform.DOLocalJump(transform.localPosition, 0.3f, 2, 1f); 
    }
}
