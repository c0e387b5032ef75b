/*
 * Builds the list of diagonal moves for a sliding piece. It walks outward from the unit's position
 * in each diagonal direction, one step at a time, for up to movementRange steps. A direction stops
 * at the first square CanMoveTo rejects. Moves are returned as offsets from the piece, not as
 * board positions.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Bishop : ChessPiece
{
    public int movementRange;

    public override List<Vector2> GetAllMoves()
    {
        // Movement code itself
        List<Vector2> result = new List<Vector2>();
        GameController gc = GetComponent<Unit>().gameController;
        Vector2 myPosition = GetComponent<Unit>().GetPosition();   

        // Up, down, left and right are skipped, so this piece may only slide diagonally.
        foreach(DirectionEight dir in DirectionTool.GetAllEightDirections()){
            if (dir is DirectionEight.none){ continue; }
            if (dir == DirectionEight.up){ continue; }
            if (dir == DirectionEight.down){ continue; }
            if (dir == DirectionEight.left){ continue; }
            if (dir == DirectionEight.right){ continue; }
            // The loop runs i from 1 to movementRange inclusive, so a range of 3 tries offsets 1,
            // 2 and 3 along each direction.
            for (int i = 1; i < movementRange+1; i++){
                Vector2 step = DirectionTool.TranslatePosition(myPosition, dir, i);
                // Stopping here means nothing beyond a rejected square is ever offered, even if
                // later squares would pass.
                if (!CanMoveTo(step)){break ; }
                // The offset is translated from the origin, so a step of 2 up-right yields a
                // relative vector rather than the absolute square checked above.
                Vector2 addStep = DirectionTool.TranslatePosition(new Vector2(0, 0), dir, i);
                result.Add(addStep);
            }      
        }
        return result;
    }
}
