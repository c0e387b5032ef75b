/*
 * Fades this Image to opaque white over 3 s at Start, then makes it hop 10 units in place roughly
 * every 3 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    private float timer;

    private void Start()
    {
        Image i = GetComponent<Image>();
        i.DOColor(new Color(1, 1, 1, 1), 3f);
    }

    public void Update()
    {
        timer += Time.deltaTime;
        if (timer > 3f)
        {
            timer = 0;
            transform.DOLocalJump(transform.localPosition, 10f, 1, 2f);
        }
    }
}
