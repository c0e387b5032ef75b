/*
 * A chess piece that moves like a queen and lasts a set number of turns, with an on-screen timer
 * counting down the turns left. Start creates the timer in the UI container and Update keeps it
 * beside the piece each frame. Tick counts turns and flags the piece to disappear, and
 * PerformDeathActions destroys the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Queen : ChessPiece
{
    public int duration;
    int turnCount;
    [HideInInspector]
    public GameObject myTimer;
    public GameObject myTimerPrefab;

    public void Start()
    {
        Transform uiParent = GetComponent<Unit>().gameController.ui.uiElementsContainer;
        myTimer = Instantiate(myTimerPrefab, uiParent);
        myTimer.GetComponent<TimerUI>().myText.text = duration.ToString();
    }

    public void Update()
    {
        Vector2 pos = new Vector2(transform.position.x + 0.3f, transform.position.y - 0.3f);
        // The timer lives in screen space, so each frame the world point just below and right of
        // the piece is converted to follow both camera and piece.
        myTimer.transform.position = Camera.main.WorldToScreenPoint(pos);
    }

    public override List<Vector2> GetAllMoves()
    {
        List<Vector2> allMoves = new List<Vector2>();
        GameController gameController = GetComponent<Unit>().gameController;
        Vector2 unitPosition = GetComponent<Unit>().GetPosition();
        List<DirectionEight> directions = DirectionTool.GetAllEightDirections();
        foreach (DirectionEight d in directions)
        {
            // Each direction is walked up to six spaces and stops at the first square CanMoveTo
            // rejects, so a blocked square and everything behind it are left out.
            for (int space = 1; space < 7; space++)
            {
                Vector2 travelPosition = DirectionTool.TranslatePosition(unitPosition, d, space);
                if (CanMoveTo(travelPosition) == false)
                {
                    break;
                }
                else
                {
                    // Moves are stored as offsets from the unit, found by translating (0, 0) by
                    // the same direction and distance, not as map positions.
                    Vector2 toAdd = DirectionTool.TranslatePosition(new Vector2(0, 0), d, space);
                    allMoves.Add(toAdd);
                }
            }
        }

        return allMoves;
    }
    public override void Tick()
    {
        // Once the flag is set, the next Tick kills the unit instead of counting. With duration 3,
        // Ticks show 2, 1 and 0, the third sets the flag, and the fourth removes the queen.
        if (shouldDisappearAfterMovement == true)
        {
            GetComponent<Unit>().KillMe();
        }
        else
        {
            turnCount++;
            int turnsLeft = duration - turnCount;
            myTimer.GetComponent<TimerUI>().myText.text = turnsLeft.ToString();

            if (turnCount >= duration)
            {
                shouldDisappearAfterMovement = true;
            }
        }
    }

    public override void PerformDeathActions()
    {
        Destroy(myTimer);
    }
}
