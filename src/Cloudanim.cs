/*
 * Drifts a cloud sprite back and forth forever. At start it shifts the cloud sideways by a random
 * amount and gives it a random transparency between 0.25 and 0.6. It then tweens the cloud 20
 * units left, then 20 units right, and repeats. Each leg picks a new duration.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Cloudanim : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Vector2 startingPos = new Vector2(UnityEngine.Random.Range(-3, 3.0f), 0);

        transform.position = transform.position + (Vector3) startingPos;

        float randomAlpha = UnityEngine.Random.Range(0.25f, 0.6f);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, randomAlpha);
        BounceLeft();
    }

    private void BounceLeft()
    {
        // The integer Random.Range excludes its upper bound, so each leg lasts 35 to 39 seconds.
        int randomTime = UnityEngine.Random.Range(35, 40);
        Vector2 vec = new Vector2(-20, 0);
        // Each destination is measured from where the cloud is now, so the swing stays centred on
        // the random start offset.
        Vector2 destination = transform.position + (Vector3)vec;
        // The two legs chain to each other through OnComplete, which keeps the motion going with
        // no Update loop.
        transform.DOMove(destination, randomTime).OnComplete(BounceRight).SetEase(Ease.Linear);
    }

    private void BounceRight()
    {
        int randomTime = UnityEngine.Random.Range(35, 40);
        Vector2 vec = new Vector2(20, 0);
        Vector2 destination = transform.position + (Vector3)vec;
        transform.DOMove(destination, randomTime).OnComplete(BounceLeft).SetEase(Ease.Linear);
    }
}
