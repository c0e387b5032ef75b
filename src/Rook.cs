/*
 * A chess piece that moves like a rook. In each of the four straight directions it walks one to
 * movementRange spaces and stops at the first square CanMoveTo rejects. It returns the reachable
 * squares as offsets from the unit's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rook : ChessPiece
{
    public int movementRange;

    public override List<Vector2> GetAllMoves()
    {
        List<Vector2> allMoves = new List<Vector2>();
        GameController gameController = GetComponent<Unit>().gameController;
        Vector2 unitPosition = GetComponent<Unit>().GetPosition();
        List<Direction> directions = DirectionTool.GetAllDirections();
        foreach (Direction d in directions)
        {
            // With movementRange 3 and the second square blocked, only the offset one space out is
            // added in that direction.
            for (int space = 1; space < movementRange + 1; space++)
            {
                Vector2 travelPosition = DirectionTool.TranslatePosition(unitPosition, d, space);
                if (CanMoveTo(travelPosition) == false)
                {
                    break;
                }
                else
                {
                    Vector2 toAdd = DirectionTool.TranslatePosition(new Vector2(0, 0), d, space);
                    allMoves.Add(toAdd);
                }
            }
        }

        return allMoves;
    }
}
