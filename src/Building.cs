/*
 * A building that runs work cycles for a pawn placed into it. LoadPawn starts the cycle and clears
 * both counters. Each Tick then advances the counters and calls the BuildingActions hook every
 * spawnRate ticks. After totalWorkTime ticks the pawn is removed from the game. Subclasses supply
 * the actual work by overriding BuildingActions.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    public int totalWorkTime;
    public int spawnRate;
    int timer;
    int totalTimer;

    public GameObject myGlowSprite;

    public bool active;
    [HideInInspector]
    public GameObject myPawn;

    public Transform pawnPosition;


    public void LoadPawn(GameObject pawn)
    {
        myPawn = pawn;
        active = true;
        myGlowSprite.SetActive(true);
        timer = 0;
        totalTimer = 0;
        
    }

    public virtual void Tick()
    {
        if (active)
        {
            timer++;
            totalTimer++;
            // The end-of-work check comes first, so it wins when both limits are reached on the
            // same tick. With spawnRate 3 and totalWorkTime 10, actions run on ticks 3, 6 and 9,
            // and the pawn leaves on tick 10.
            if (totalTimer >= totalWorkTime)
            {
                timer = 0;
                totalTimer = 0;
                DestroyPawn();
            } else if (timer >= spawnRate)
            {
                timer = 0;
                BuildingActions();
            }
        }
    }

    public virtual void BuildingActions()
    {
        // nothing
    }

    public void DestroyPawn()
    {
        active = false;
        myGlowSprite.SetActive(false);
        // The pawn's position is read here, before it is destroyed, so the farewell text appears
        // where the pawn stood.
        FindObjectOfType<GameController>().ui.PlayTextEvent("I'M TIRED! SEE YA!", myPawn.GetComponent<WorldObject>().GetPosition());
        // The pawn is taken out of the controller's object list before the GameObject is
        // destroyed, so the list holds no reference to a destroyed pawn.
        FindObjectOfType<GameController>().allWorldObjects.Remove(myPawn.GetComponent<WorldObject>());
        Destroy(myPawn);

        if (GetComponent<KaraokeMachine>()) { GetComponent<KaraokeMachine>().poweredUp.SetActive(false); }
        
    }
}
