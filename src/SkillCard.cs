/*
 * The UI card for one skill. InitializeWithSkill links card and skill both ways and fills the
 * icon, text and music or silence markers. Update redraws the cooldown and greys the card while it
 * is not ready, and ClickButton starts casting or shakes the card. The skill calls
 * RefreshedMessage when its cooldown reaches zero, which bounces the card.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class SkillCard : MonoBehaviour
{
    public Skill mySkill;
    public RectTransform imageHolder;
    public Image imagePrefab;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI cooldown;

    public Unit myUnit;
    public RectTransform disabledTransform;
    public Image backgroundImage;
    public GameObject music;
    public GameObject nomusic;
    SoundManager soundManager;

    public void InitializeWithSkill(Skill s, Unit u)
    {
        mySkill = s;
        s.mySkillCard = this;
        Image newImage = Instantiate(imagePrefab, imageHolder);
        newImage.gameObject.SetActive(true);
        newImage.sprite = s.icon;
        title.text = s.properName;
        description.text = s.description;
        myUnit = u;
        music.SetActive(s.requiresMusic);
        nomusic.SetActive(s.requiresSILENCE);

        if(u.gameController != null)
        {
            // ClickButton plays its sounds through the soundManager set here, which stays unset
            // when the unit has no controller.
            soundManager = u.gameController.soundManager;
        }
    }

    public void Update()
    {
        cooldown.text = mySkill.cooldown.ToString();
        if (mySkill.CooldownIsReady() == true)
        {
            // The cooldown label's parent is hidden while the skill is ready, so the number only
            // shows during a cooldown.
            cooldown.gameObject.transform.parent.gameObject.SetActive(false);
            SetEnabled();
        }
        else
        {
            cooldown.gameObject.transform.parent.gameObject.SetActive(true);
            SetDisabled();
        }
    }

    public void RefreshedMessage()
    {
        Bounce();
    }

    public void SetEnabled()
    {
        backgroundImage.color = Color.white;
    }

    public void SetDisabled()
    {
        backgroundImage.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void ClickButton()
    {
        if (FindObjectOfType<GameController>().currentMode == GameMode.pauseMode) { return; }

        // The current unit is deselected before castability is checked, so even a failed click
        // clears the selection and resets the mode to the player's turn.
        mySkill.gameController.DeselectCurrentUnit();

        if (mySkill.CanBeCast() == false)
        {
            Shake();
            mySkill.gameController.currentMode = GameMode.playerTurn;
            soundManager.PlaySound(soundManager.cancel, 0.75f);
            return;
        }

        mySkill.BeginCasting();
        soundManager.PlaySound(soundManager.click1, 0.75f);
    }

    void Bounce()
    {
        // Jumps 100 units up and back to its current spot in 0.7 seconds, then restores the full
        // colour.
        gameObject.transform.DOLocalJump(gameObject.transform.localPosition, 100, 1, 0.7f).OnComplete(SetEnabled);
    }

    void Shake()
    {
        int spin = 10;
        // A coin flip picks the shake direction, plus or minus 10 degrees.
        if (Random.Range(0, 100) < 50) { spin = -10; }
        gameObject.transform.DOPunchRotation(new Vector3(0, 0, spin), 0.3f, 2, 0.3f);
    }
}
