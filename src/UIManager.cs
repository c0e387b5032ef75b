/*
 * Drives the match's on-screen layer: skill cards in fixed slots, the happiness readout, the
 * passive item card, floating text, fades, the countdown clock and the end-of-match screen. Other
 * classes reach it through the GameController's ui reference. ShowUnitSkills and
 * ShowUnitSkillPREFABS both clear the slots first and then fill them by index, so slot i holds the
 * card for skill i. Most of the state it reads lives on GameController (happiness, mission, stars,
 * sound), and the end screen writes the computed star count back there before adding it to saved
 * data.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public RectTransform uiElementsContainer;
    public List<RectTransform> skillButtonSlots;
    public GameController gameController;
    public TextMeshProUGUI happiness;
    public DialogueManager dialogueManager;
    public EffectManager effectManager;
    public Image fade;
    public GameObject textEventPrefab;
    private List<SkillCard> allSkillCards;
    public TextMeshProUGUI finalScoreText;
    public GameObject endMatchStuff;
    public GameObject skillCardPrefab;
    public RectTransform disabledButtonSlotTransform;
    public GameObject passiveSkillCard;
    public GameObject clock;
    public Transform clockOutPosition;
    public TextMeshProUGUI clockText;
    public TextMeshProUGUI clockCountdownText;
    public TextMeshProUGUI songTitleText;
    public TextMeshProUGUI tutorialText;
    public Borders borders;
    /// <summary>
    /// Set to true by StartCountdown once the clock has slid in for the final turns.
    /// </summary>
    public bool clockStaysOut;

    public void InitializeUI()
    {
        ClearSkillCards();
        UpdateHappiness();
    }
    public void ParentElementToContainer(GameObject g)
    {
        g.transform.SetParent(uiElementsContainer);
    }
    public void UpdateHappiness()
    {
        happiness.text = gameController.happiness.ToString();
    }
    public void ShowPassiveSkills(Unit u)
    {
        passiveSkillCard.SetActive(true);
        passiveSkillCard.GetComponent<PassiveAbilityCard>().Initialize(u);
    }
    public void HidePassiveSkills()
    {
        passiveSkillCard.SetActive(false);
    }
    /// <summary>
    /// A positive local y means an earlier bounce is still in the air, so a second call is ignored
    /// instead of stacking tweens. Scale and position are reset to rest first. The happiness label
    /// stops after that reset and never bounces.
    /// </summary>
    public void BounceText(TextMeshProUGUI t)
    {
        var trans = t.GetComponent<RectTransform>();
        if (trans.localPosition.y > 0) //already anim'ing
            return;
        trans.localScale = new Vector3(1, 1, 1);
        trans.localPosition = new Vector3(0, 0, 0);
        if (t == happiness)
            return;
        var offset = new Vector3(0, 20, 0);
        var punchy = new Vector3(1.01f, 1.01f, 1);
        // Timeline: a 15-unit hop over 0.8s with a 0.5s scale punch starting at time 0, then a
        // 7-unit hop appended at 0.8s, for 1.2s in total. Both hops land back at the local origin.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append( //numbers go up
            trans.DOLocalJump(new Vector3(0, 0, 0), 15, 1, 0.8f
            ).SetEase(Ease.Linear)
        );
        mySequence.Insert(0, //punch
            trans.DOPunchScale(punchy, .5f, 4, .5f)
        );
        mySequence.Append( //numbers COME DOWWWWWN
            trans.DOLocalJump(new Vector3(0, 0, 0), 7, 1, 0.4f)
        );
    }
    public void PlayResourceMessage(Resource.ResourceType t)
    {

    }
    public void PlayMessage(string s)
    {
        tutorialText.gameObject.SetActive(true);
        tutorialText.text = s;
    }
    /// <summary>
    /// Snaps the overlay to opaque white, then fades its alpha to zero over 0.1s, or over 1.5s when
    /// fast is false.
    /// </summary>
    public void FadeIn(bool fast = true)
    {
        var time = 1.5f;
        if (fast)
            time = .1f;
        fade.color = Color.white;
        fade.DOColor(new Color(1, 1, 1, 0), time).SetEase(Ease.Linear);
    }
    public void FadeToWhite()
    {
        // Tweens from the overlay's current colour to opaque white over one second.
        fade.DOColor(new Color(1, 1, 1, 1), 1).SetEase(Ease.Linear);
    }
    /// <summary>
    /// The star count is computed from final happiness, stored on the controller, shown, and added
    /// to saved data, in that order. More than one star plays fanfare2; zero or one star plays
    /// fanfare1.
    /// </summary>
    public void ShowMatchEndButtons()
    {
        var sm = gameController.soundManager;
        sm.StopMusic();
        gameController.starsForThisMission = Utils.GetStarLevelForMission(gameController.happiness, gameController.mission);
        endMatchStuff.SetActive(true);
        endMatchStuff.GetComponent<MatchEndScreen>().Init(gameController.starsForThisMission);
        finalScoreText.text = gameController.happiness.ToString();
        gameController.data.AddStars(gameController.starsForThisMission);
        if(gameController.starsForThisMission > 1) {
            sm.PlaySound(sm.fanfare2, .75f);
        }
        else {
            sm.PlaySound(sm.fanfare1, .75f);
        }
    }
    /// <summary>
    /// Only x is clamped, to 1..4, so a popup requested at (6, 2) is drawn as if at (4, 2); y is
    /// left alone. The main camera then turns the point into a screen position under the container.
    /// </summary>
    public void PlayTextEvent(string s, Vector2 pos)
    {
        if (pos.x > 4)
            pos.x = 4;
        if (pos.x < 1)
            pos.x = 1;
        Vector2 screenSpacePos = Camera.main.WorldToScreenPoint(pos);
        GameObject textEvent = Instantiate(textEventPrefab, screenSpacePos, Quaternion.identity, uiElementsContainer);
        textEvent.GetComponent<TextEvent>().Init(s);
    }
    /// <summary>
    /// Slot i receives skill i, so the unit must not have more skills than there are slots. Each
    /// card also gets the shared disabled transform.
    /// </summary>
    public void ShowUnitSkills(Unit u)
    {
        ClearSkillCards();
        for(int i = 0; i < u.skills.Count; i++)
        {
            var g = Instantiate(skillCardPrefab, skillButtonSlots[i]);
            g.GetComponent<SkillCard>().InitializeWithSkill(u.skills[i], u);
            g.GetComponent<SkillCard>().disabledTransform = disabledButtonSlotTransform;
        }
    }
    /// <summary>
    /// Uses the same layout as ShowUnitSkills, but reads the Skill component directly off each
    /// prefab, so it does not need InitializeSkills to have filled the skills list.
    /// </summary>
    public void ShowUnitSkillPREFABS(Unit u)
    {
        ClearSkillCards();
        for (int i = 0; i < u.skillPrefabs.Length; i++)
        {
            var g = Instantiate(skillCardPrefab, skillButtonSlots[i]);
            g.GetComponent<SkillCard>().InitializeWithSkill(u.skillPrefabs[i].GetComponent<Skill>(), u);
            g.GetComponent<SkillCard>().disabledTransform = disabledButtonSlotTransform;
        }
    }
    /// <summary>
    /// Removes only the first child of each slot. Destroy takes effect at the end of the frame, so
    /// a card added right after this call shares its slot with the outgoing one until then.
    /// </summary>
    public void ClearSkillCards()
    {
        foreach(var s in skillButtonSlots)
        {
            if(s.childCount > 0)
            {
                Destroy(s.GetChild(0).gameObject);
            }
        }
    }
    public void ShowClock(string newText)
    {
        clockText.text = newText;
    }
    /// <summary>
    /// Slides the clock to its parent's origin over one second, shows the countdown number and
    /// announces the final turns.
    /// </summary>
    public void StartCountdown()
    {
        clockStaysOut = true;
        clock.transform.DOLocalMove(new Vector3(0, 0, 0), 1);
        clockCountdownText.gameObject.SetActive(true);
        gameController.PlayInfo("Whoa! Just three turns left on this cool party!!!");
    }
    public void UpdateCountdown(int n)
    {
        clockCountdownText.text = n.ToString();
    }
    public void SongInformation(string title, string description) {
        songTitleText.text = title;
    }
    public void PlayDialogue(string[] dialogue) {
    }
}
