using System;
using DG.Tweening;
using UnityEngine;

public class ConstantFlashing : MonoBehaviour
{
    public SpriteRenderer s;
    private float flashSpeed;
    private float timer;

    private bool up;
    private float alpha;
    public float maxAlpha;

    // Start is called before the first frame update
    void Start()
    {
        flashSpeed = 0.4f;
        timer = 0;

        alpha = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Alpha moves 0.04 per frame toward maxAlpha or 0.2, so fade speed depends on frame rate.
        if (up)
        {
            if (alpha < maxAlpha){
                alpha += 0.04f;
            }
        } else {
            if (alpha > 0.2f){
                alpha -= 0.04f;
            }
        }
        
        s.color = new Color(1, 1, 1, alpha);

        if (timer > flashSpeed)
        {
            // alternate up and down
            up = !up;

            timer = 0;

            // get new flashSpeed
            if(up){
                flashSpeed = UnityEngine.Random.Range(0.5f, 0.8f);
            }
        }
    }
}
