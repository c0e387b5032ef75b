/*
 * Plays an intro comic and then loads the title screen. Start runs a timed opening: a black
 * caption fades in, holds, and fades out, then a white overlay fades away. After that the first
 * panel is shown. Each later advance comes from Space or Tap, and only once the previous slide has
 * finished. When every panel has been shown, the screen fades to white and the title scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ComicController : MonoBehaviour
{
    public Transform offscreenLeft;
    public Transform center;
    public Transform[] comics;
    public Image white;
    public TextMeshProUGUI mainText;
    public TextMeshProUGUI tapToSkipText;
    public TextMeshProUGUI BLACKTEXT;

    private float timer;
    public float timePerShot;
    public float swipeTime;
    public float fadeInTime;

    public int currentScreen;
    public string[] quotes;

    /// <summary>
    /// This stays false during the opening and during each slide, so extra presses cannot skip
    /// panels mid-animation.
    /// </summary>
    bool inputAllowed;

    public void Start()
    {
        inputAllowed = false;
        Sequence myS = DOTween.Sequence();
        myS.AppendInterval(0.5f);
        // Each caption fade lasts twice fadeInTime. Together with the 0.5-second wait and the
        // 1.5-second hold, the caption alone takes 2 + 4 × fadeInTime seconds.
        myS.Append(BLACKTEXT.DOColor(new Color(0, 0, 0, 1f), fadeInTime*2));
        myS.AppendInterval(1.5f);
        myS.Append(BLACKTEXT.DOColor(new Color(0, 0, 0, 0f), fadeInTime * 2));
        myS.Append(white.DOColor(new Color(1, 1, 1, 0), fadeInTime));
        myS.AppendCallback(delegate () { SetRunningComics(); });
    }

    private void SetRunningComics()
    {
        tapToSkipText.color = new Color(0, 0, 0, 0.3f);
        NextPanel();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && inputAllowed)
        {
            NextPanel();
        }
    }

    public void NextPanel()
    {
        // currentScreen counts the panels already shown. With three comics, the fourth advance
        // finds it equal to 3 and ends the comic.
        if (currentScreen == comics.Length)
        {
            FadeAndTransition();
        } else
        {
            inputAllowed = false;
            // Input is released only when the incoming panel reaches the centre.
            comics[currentScreen].DOMove(center.position, swipeTime).OnComplete(delegate () { Release(); });

            // PlayText runs before the index is incremented, so quotes[i] is paired with
            // comics[i]; quotes needs at least as many entries as comics.
            PlayText();
            if (currentScreen > 0)
            {
                // The previous panel slides off to the left at the same time as the new one slides
                // in.
                comics[currentScreen - 1].DOMove(offscreenLeft.position, swipeTime);
            }


            currentScreen++;
            timer = 0;
        }
    }

    void Release()
    {
        inputAllowed = true;
    }

    private void PlayText()
    {
        
        Color temp = mainText.color;
        mainText.text = quotes[currentScreen];
        // The caption starts fully transparent and fades in over the same time as the panel's
        // slide.
        mainText.color = new Color(temp.r, temp.g, temp.b, 0);
        mainText.DOColor(new Color(temp.r, temp.g, temp.b, 1), swipeTime);
    }

    public void Tap()
    {
        if (inputAllowed)
        {
            NextPanel();
        }
    }

    public void FadeAndTransition()
    {
        // Input is locked so that a press during the fade cannot start the scene load a second
        // time.
        inputAllowed = false;
        white.DOColor(new Color(1, 1, 1, 1), fadeInTime*2).OnComplete(delegate () { NextScene(); });
    }

    public void NextScene()
    {
        SceneManager.LoadScene((int)SceneNumber.TitleScreen);
    }
}
