/*
 * End-of-match panel. Init lights one to three stars on a timed DOTween sequence and shows the
 * quote for that star level. Update then tweens every base star graphic to a new random angle
 * every 0.8 seconds.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class MatchEndScreen : MonoBehaviour
{
    public GameObject[] stars;
    public GameObject[] litStars;
    public TextMeshProUGUI text;
    public string[] quotes;
    float timer;

    public void Init(int level)
    {
        ShowStars(level);
        // level is 1-based: level 1 reads quotes[0]. level must therefore be at least 1, and
        // quotes needs that many entries.
        text.text = quotes[level - 1];

    }

    public void ShowStars(int level)
    {
        // Star 0 lights after 1 s and each further star after another 0.8 s, so level 3 lights
        // stars at 1, 1.8 and 2.6 s.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.AppendCallback(() => ShowStar(0));

        if (level > 1) {
            seq.AppendInterval(0.8f);
            seq.AppendCallback(() => ShowStar(1));
        }

        if(level > 2) {
            seq.AppendInterval(0.8f);
            seq.AppendCallback(() => ShowStar(2));
        }
    }

    void ShowStar(int s)
    {
        litStars[s].SetActive(true);
        litStars[s].transform.DOPunchScale(new Vector3(2, 2, 1), 0.7f, 2, 0.4f);
        stars[s].transform.DOLocalJump(stars[s].transform.localPosition, 60f, 3, 2f);
    }

    public void Update()
    {
        if(gameObject.activeSelf)
        {
            timer += Time.deltaTime;
            if(timer > 0.8f)
            {
                timer = 0;
                RotateStars();
            }
        }
    }

    public void RotateStars()
    {
        // The integer overload gives 20 to 49 degrees. The offset turns negative on a roll of 51
        // to 99, which is 49 chances in 100.
        float offset = Random.Range(20, 50);
        if (Random.Range(0, 100) > 50) {
            offset = -offset;
        }

        foreach (GameObject star in stars) {
            // Each tween targets the current angle plus the offset, so rotations accumulate rather
            // than returning to zero.
            star.transform.DORotate(new Vector3(0, 0, star.transform.eulerAngles.z + offset), 0.4f);
        }
    }
}
