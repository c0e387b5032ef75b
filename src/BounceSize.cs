/*
 * About every 0.8 seconds, punches the object's scale by 0.3 for 0.75 seconds, so each pulse ends
 * before the next one starts.
 */
using DG.Tweening;
using UnityEngine;

public class BounceSize : MonoBehaviour
{
    float timer;

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > 0.8f)
        {
            Bounce();
            timer = 0;
        }
    }

    void Bounce()
    {
        transform.DOPunchScale(new Vector3(0.3f, 0.3f,1), 0.75f);
    }
}
