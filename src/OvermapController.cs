/*
 * Runs the world map scene. Start collects the node children, applies the saved lock states,
 * centres the camera and places the knight on the saved current mission. When returning from a
 * finished mission, it unlocks the next node, moves the knight there and selects it. Clicking a
 * node moves the knight and camera and shows its quote, high score and star goals. PlayMission
 * saves the chosen stage and fades into the match scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class OvermapController : MonoBehaviour
{
    public List<OvermapNode> nodes;

    public Transform nodeContainer;
    public Camera cam;
    public GameObject overmapKnight;
    public bool moving;

    public OvermapNode lastClickedNode;

    public DialogueManager dialogue;
    public DataManager data;

    public Image fade;
    public TextMeshProUGUI missionTitle;
    public TextMeshProUGUI topScore;
    public TextMeshProUGUI starGoal2;
    public TextMeshProUGUI starGoal3;
    public TextMeshProUGUI totalStars;
    public GameObject[] stars;
    public List<Song> allSongs;
    public GameObject quitScreen;
    public SoundManager soundManager;

    public void Start()
    {
        FindAllNodes();
        LoadData();
        SetCamera();
        // The saved mission number is used directly as an index into nodes, while PlayMission
        // saves stageNumber, so the two numbering schemes must agree.
        lastClickedNode = nodes[data.LoadCurrentMission()];
        // instaMove snaps the knight and camera without tweening, and sound off keeps the scene
        // opening silent.
        NodeClicked(lastClickedNode, true, false);
        // After the last stage there is no next node to unlock or move to.
        if(data.Check_JUSTCOMPLETEDMISSION() && lastClickedNode.stageNumber + 1 < nodes.Count)
        {
            int newMissionNumber = lastClickedNode.stageNumber + 1;
            data.SetMissionUnlocked(newMissionNumber);
            nodes[newMissionNumber].Unlock();
            OvermapNode nextNodeObject = nodes[newMissionNumber];

            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(1);
            // Both this delayed call and NodeClicked below tween the knight toward the new node.
            // NodeClicked's tween starts immediately, and this one starts 1 s later.
            seq.AppendCallback(() => MoveKnight(nextNodeObject.transform.position));
            lastClickedNode = nodes[newMissionNumber];
            NodeClicked(lastClickedNode, false, false);
            BounceStars();
        }

        dialogue.EnterOvermapMode();
        PlayOpeningConversation();

        // The flag is cleared only after PlayOpeningConversation has read it, so the opening line
        // still reflects the return.
        data.Clear_JUSTCOMPLETEDMISSION();
        totalStars.text = "Total Stars: " + data.GetStars();

        soundManager.StopMusic();
        soundManager.PlayMusic(soundManager.beach);
    }

    void BounceStars()
    {
        totalStars.transform.DOLocalJump(totalStars.transform.localPosition, 20f, 2, 2f);
    }

    public void FindAllNodes()
    {
        nodes = new List<OvermapNode>();
        // i counts every child, including those without an OvermapNode, so mission numbers follow
        // child positions and can skip values.
        for(int i = 0; i < nodeContainer.childCount; i++)
        {
            Transform thisChild = nodeContainer.GetChild(i);
            if (thisChild.GetComponent<OvermapNode>())
            {
                nodes.Add(thisChild.GetComponent<OvermapNode>());
                thisChild.GetComponent<OvermapNode>().myMission.number = i;
            }
        }
    }

    private void LoadData()
    {
        // Uninitialised save data is reset first, so the unlock queries below read defaults.
        if (!data.HasBeenInitialized())
        {
            data.ClearAllData();
        }

        foreach (OvermapNode thisNode in nodes)
        {
            if(data.MissionUnlocked(thisNode.stageNumber)) {
                thisNode.Unlock();
            } else {
                thisNode.Lock();
            }
        }
    }

    public void NodeClicked(OvermapNode node, bool instaMove = false, bool sound = true)
    {
        // Clicking a locked node leaves lastClickedNode unchanged, so PlayMission still starts the
        // last unlocked selection.
        if (!node.locked) {
            lastClickedNode = node;
            MoveKnight(node.transform.position, instaMove);
            dialogue.PlayText(node.myMission.horseyOvermapQuote);
            InitStars();
            if(sound) {
                soundManager.PlaySound(soundManager.jump, 0.75f, false);
            }
        } else {
            dialogue.PlayText("Hmm. That area's not unlocked (for partying) yet. Soon!");
            soundManager.PlaySound(soundManager.cancel, 0.75f, false);
        }
    }

    public void InitStars()
    {
        int score = data.GetMissionHigh(lastClickedNode.myMission.number);
        topScore.text = score.ToString();
        missionTitle.text = lastClickedNode.myMission.properName;
        int level = Utils.GetStarLevelForMission(score, lastClickedNode.myMission);
        for(int i = 0; i < stars.Length; i++) {
            // stars[i] shows when level exceeds i, so level 2 lights stars 0 and 1.
            stars[i].SetActive(level > i ? true : false);
        }
        starGoal2.text = lastClickedNode.myMission.twoStar.ToString();
        starGoal3.text = lastClickedNode.myMission.threeStar.ToString();
    }

    public void MoveKnight(Vector2 newPos, bool instaMove = false)
    {
        float duration = 0.7f;
        // The camera keeps its own z, so only x and y follow the knight.
        Vector3 camPos = new Vector3(newPos.x, newPos.y, cam.transform.position.z);
        if (instaMove)
        {
            overmapKnight.transform.position = newPos;
            cam.transform.position = camPos;
        } else {
            // moving stays true until the knight's 0.7 s tween completes and calls Release. The
            // camera's 1.5 s tween is not tracked.
            moving = true;
            overmapKnight.transform.DOMove(newPos, duration, false).OnComplete(Release).SetEase(Ease.InOutSine);
            cam.transform.DOMove(camPos, 1.5f, false).SetEase(Ease.InOutSine);
        }
    }

    public void Release()
    {
        moving = false;
    }

    void SetCamera()
    {
        cam.transform.position = new Vector3(overmapKnight.transform.position.x, overmapKnight.transform.position.y, cam.transform.position.z);
    }

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            quitScreen.SetActive(true);
        }
    }

    public void PlayMission()
    {
        soundManager.PlaySound(soundManager.powerup1, 0.75f, false);
        // Start reads this saved value back as an index into nodes.
        data.SaveCurrentMission(lastClickedNode.stageNumber);
        dialogue.PlayText("Here we gooooooooo!!!!!");
        FadeOutAndSwitchScene();
    }

    void FadeOutAndSwitchScene()
    {
        fade.gameObject.SetActive(true);
        // SwitchScene loads the match scene only when the 1.5 s fade to opaque white finishes; the
        // camera zooms in over the same time.
        fade.DOColor(new Color(1, 1, 1, 1), 1.5f).OnComplete(SwitchScene).SetEase(Ease.Linear);
        cam.DOOrthoSize(5f, 1.5f).SetEase(Ease.InCubic);
    }

    public void QuitToTitle()
    {
        SceneManager.LoadScene((int)SceneNumber.TitleScreen);
    }

    void SwitchScene()
    {
        SceneManager.LoadScene((int)SceneNumber.MapTwo);
    }

    private void PlayOpeningConversation()
    {
        dialogue.PlayText(GetOpeningDialogue());
    }

    private string GetOpeningDialogue()
    {
        if(data.Check_JUSTCOMPLETEDMISSION())
        {
            return "Woo! Cool party! *stretch* You know what, let's do another party. Right now.";
        } else {
            return "Click on one of the circles! They're cool sites for parties.";
        }
    }
}
