/*
 * Lets the player pick which guest a pawn becomes. Init stores the pawn, fills three buttons with
 * distinct random choices from the mission's allowed guests, and preselects the first. PushButton
 * records the chosen prefab and shows its skills. OKButton closes the panel, hands the turn back
 * to the player and upgrades the pawn with the chosen prefab.
 */
using System;
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ChoosePiece : MonoBehaviour
{
    public GameController gc;
    public PieceButton[] buttons;
    public GameObject selectedPrefab;

    public Unit myPawn;


    public void Init(Unit pawn){
        myPawn = pawn;
        PopulateButtons();
        PushButton(0);
    }

    private void PopulateButtons()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject o in gc.mission.allowedGuests)
        {
            // None of the units should have a name equal to an existing unit if onlyOneAllowed
            bool skip = false;
            // A guest marked onlyOneSpawnAllowed is left out when any existing world object has
            // the same properName. Guests without that flag are always kept.
            foreach (WorldObject wo in FindObjectOfType<GameController>().allWorldObjects)
            {
                if (o.GetComponent<Unit>().onlyOneSpawnAllowed)
                {
                    if (wo.properName == o.GetComponent<Unit>().properName)
                    {
                        skip = true;
                    }
                }
            }
            if (!skip)
            {
                list.Add(o);
            }
        }
        // This draw needs at least three candidates and three buttons.
        for (int i = 0; i < 3; i++)
        {

            // The upper bound of the integer Random.Range is exclusive, so index always falls
            // within the list.
            int index = UnityEngine.Random.Range(0, list.Count);
            buttons[i].LoadPiece(list[index]);
            // Removing each pick means the three buttons never show the same entry twice.
            list.RemoveAt(index);
        }
    }
    

    public void PushButton(int i)
    {
        selectedPrefab = buttons[i].myUnitPrefab;
        gc.soundManager.PlaySound(gc.soundManager.click1, 0.75f, false);
        gc.ui.ShowPassiveSkills(selectedPrefab.GetComponent<Unit>());
        gc.ui.ShowUnitSkillPREFABS(selectedPrefab.GetComponent<Unit>());
    }

    public void OKButton()
    {
        gameObject.SetActive(false);
        gc.currentMode = GameMode.playerTurn;
        // The mode is set to the player's turn before the upgrade runs.
        gc.UpgradePawn(myPawn, selectedPrefab, false, false);
    }
}
