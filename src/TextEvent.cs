/*
 * A floating text popup. Init sets the text and starts a sequence that tilts it 25 degrees over
 * 0.8 s, with a punch scale during the first 0.6 s. It then fades the text to transparent white
 * over 0.5 s and destroys its GameObject.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class TextEvent : MonoBehaviour
{
    public TextMeshProUGUI text;
    public void Init(string s)
    {
        text.text = s;
        BeginAnimation();
    }

    private void BeginAnimation()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 25), 0.8f));
        seq.Insert(0, transform.DOPunchScale(new Vector3(1.3f, 1.3f, 1f), 0.6f, 8, 0.3f));
        seq.Append(text.DOColor(new Color(1, 1, 1, 0), 0.5f));
        seq.AppendCallback(() => FinishedAnimating());
    }

    private void FinishedAnimating()
    {
        Destroy(this.gameObject);
    }
}
