/*
 * Moves its object up and down with no end: after 5 seconds hidden it tweens to y 0, stays up for
 * backTimer seconds, then tweens to y -200, each move taking half a second.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;

public class hideyHorse : MonoBehaviour
{
    public float timer;
    float backTimer = 2f;
    public bool isUp;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update() {
        if (isUp == false) {
            if (timer < 5) {
                timer += Time.deltaTime;
            } else {
                timer = 0;
                isUp = true;
                transform.DOMoveY(0f, .5f);
            }
        } else {
            if (timer < backTimer) {
                timer += Time.deltaTime;
            } else {
                // The next up duration is rolled as the horse goes down, between .5 and 4 seconds;
                // the first one is 2.
                backTimer = Random.Range(.5f, 4);
                timer = 0;
                isUp = false;
                transform.DOMoveY(-200f, .5f);
            }
        }
    }
}
