/*
 * Pulses the SpriteRenderer's alpha between 0.4 and 1 indefinitely, with each half-second fade's
 * OnComplete starting the opposite fade.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour
{
    private Color c;

    private void Start()
    {
        c = Color.white;
        if(GetComponent<SpriteRenderer>())
        {
            c = GetComponent<SpriteRenderer>().color;
        }
        // Checked after the SpriteRenderer, so a TextMeshProUGUI colour wins when both exist; only
        // its RGB is kept.
        if (GetComponent<TextMeshProUGUI>())
        {
            c = GetComponent<TextMeshProUGUI>().color;
        }
        FadeOut();
    }

    private void FadeIn()
    {
        GetComponent<SpriteRenderer>().DOColor(new Color(c.r, c.g, c.b, 1), .5f).OnComplete(FadeOut);
    }

    private void FadeOut()
    {
        GetComponent<SpriteRenderer>().DOColor(new Color(c.r, c.g, c.b, .4f), .5f).OnComplete(FadeIn);
    }
}
