/*
 * Runs a mission's opening dialogues on a sliding panel. PlayOpeningDialogues enters dialogue mode
 * through GameController and shows the first line. Each later NextDialogue call shows the next
 * line, and once the list runs out it finishes dialogue mode. Every line cross-fades two horse
 * images, and currentDialogueIndex is the shared cursor, reset only in Start.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public TextMeshProUGUI text;
    public int currentDialogueIndex;
    public Image regularHorse;
    public Image facingUs;
    public Transform inPosition;
    public Transform outPanelPosition;
    public GameObject tapToContinue;
    public GameController gameController;

    public void Start()
    {
        regularHorse.DOColor(new Color(1, 1, 1, 0), 0.1f);
        facingUs.DOColor(new Color(1, 1, 1, 1), 0.1f);
        // Starts the panel off screen; SlideIn later tweens it to inPosition over 1 s.
        gameObject.transform.position = outPanelPosition.position;
        currentDialogueIndex = 0;
    }

    public void PlayOpeningDialogues()
    {
        // Activates dialogue manager
        Mission m = gameController.mission;

        // If no dialogues, just start mission without playing individual dialogues
        if(m.openingDialogues.Length < 1)
        {
            // StartDialogueMode is skipped entirely on this path.
            gameController.FinishDialogueMode();
            return;
        }

        // Hide ralph... oink
        gameController.ui.tutorialText.gameObject.SetActive(false);
        gameController.StartDialogueMode();
        NextDialogue();
    }

    public void NextDialogue()
    {
        // If all dialogues played, enter regular mode
        if (currentDialogueIndex >= gameController.mission.openingDialogues.Length)
        {
            gameController.FinishDialogueMode();
        }
        else
        {
            PlayText(gameController.mission.openingDialogues[currentDialogueIndex]);
        }
        // This runs in both branches, and the index advances afterward. With two dialogues, the
        // calls show index 0, then 1, and the third call finishes mode with the index left at 3.
        gameController.tutorialController.DoYourStuff();

        currentDialogueIndex++;
    }

    public void PlayText(string t)
    {
        // Plays horse text and animates the horse

        // Changes Horse text
        text.text = t;
        AnimateHorse();
    }

    public void AnimateHorse()
    {
        // Animates the final horse text
        Sequence s = DOTween.Sequence();
        // Timeline: from 0 to 0.5 s the facing horse replaces the regular one, then a 2 s hold,
        // then from 2.5 to 3 s they swap back. The Insert at 2.5 lines up with the Append that
        // follows the interval.
        s.Append(regularHorse.DOColor(new Color(1, 1, 1, 0), 0.5f));
        s.Insert(0, facingUs.DOColor(new Color(1, 1, 1, 1), 0.5f));
        s.AppendInterval(2);
        s.Append(regularHorse.DOColor(new Color(1, 1, 1, 1), 0.5f));
        s.Insert(2.5f, facingUs.DOColor(new Color(1, 1, 1, 0), 0.5f));
    }

    public void SlideIn()
    {
        gameObject.transform.DOMove(inPosition.position, 1f);
    }

    public void EnterOvermapMode()
    {
        // Snaps into place without a tween.
        gameObject.transform.position = inPosition.position;
        tapToContinue.SetActive(false);
    }

    public void SlideOut()
    {
        gameObject.transform.DOMove(outPanelPosition.position, 1f);
    }

    public void TurnOnClickForNext()
    {
        // Turns on spinning clickOnNext prompt
        tapToContinue.SetActive(true);
    }

    public void TurnOffClickForNext()
    {
        // Turns OFF spinning clickOnNext prompt
        tapToContinue.SetActive(false);
    }
}
