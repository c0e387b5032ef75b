/*
 * Grid direction helpers. Static methods move a Vector2 by a step count in one of four or eight
 * directions, list the directions without none, and reverse, rotate and compare four-way
 * directions. They also collect in-bounds neighbours via Map.OutOfBounds and recover the straight
 * or diagonal direction from one point to another. The four-way rotation relies on Direction's
 * declared order up, right, down, left being 0 to 3. Only Initialize touches instance state,
 * storing a Map reference that the static methods never read.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectionTool : MonoBehaviour
{
    public Map map;

    public void Initialize(Map m)
    {
        map = m;
    }

    /// <summary>
    /// Moves by distance along one axis; none leaves the position unchanged. Example: (2,3) moved
    /// left by 2 gives (0,3).
    /// </summary>
    public static Vector2 TranslatePosition(Vector2 position, Direction direction, int distance = 1)
    {
        // Given a vector2 position, returns another vector2 position translated in a direction!

        switch (direction)
        {
            case Direction.up:
                position.y += distance;
                break;
            case Direction.right:
                position.x += distance;
                break;
            case Direction.down:
                position.y -= distance;
                break;
            case Direction.left:
                position.x -= distance;
                break;
            default:
                break;
        }
        return position;
    }

    /// <summary>
    /// Diagonals move distance on both axes at once, so upRight by 2 from (1,1) gives (3,3).
    /// </summary>
    public static Vector2 TranslatePosition(Vector2 position, DirectionEight direction, int distance = 1)
    {
        // Given a vector2 position, returns another vector2 position translated in a direction!

        switch (direction)
        {
            case DirectionEight.up:
                position.y += distance;
                break;
            case DirectionEight.upRight:
                position.x += distance;
                position.y += distance;
                break;
            case DirectionEight.right:
                position.x += distance;
                break;
            case DirectionEight.rightDown:
                position.x += distance;
                position.y -= distance;
                break;
            case DirectionEight.down:
                position.y -= distance;
                break;
            case DirectionEight.leftDown:
                position.y -= distance;
                position.x -= distance;
                break;
            case DirectionEight.left:
                position.x -= distance;
                break;
            case DirectionEight.leftUp:
                position.x -= distance;
                position.y += distance;
                break;
            default:
                break;
        }
        return position;
    }

    public static Vector2 TranslateByVector(Vector2 originalVector, Vector2 newVector)
    {
        return originalVector + newVector;
    }

    public static List<Direction> GetAllDirections()
    {
        List<Direction> directions = Utils.GetListFromEnum<Direction>();
        // Drops none so callers iterate only the four real directions.
        directions.Remove(Direction.none);
        return directions;
    }

    public static List<DirectionEight> GetAllEightDirections()
    {
        List<DirectionEight> directionEights = Utils.GetListFromEnum<DirectionEight>();
        directionEights.Remove(DirectionEight.none);
        return directionEights;
    }

    /// <summary>
    /// Any value other than the four real directions, including none, falls to the default and
    /// returns up.
    /// </summary>
    public static Direction ReverseDirection(Direction d)
    {
        switch (d)
        {
            case Direction.up:
                return Direction.down;
            case Direction.down:
                return Direction.up;
            case Direction.left:
                return Direction.right;
            case Direction.right:
                return Direction.left;
            default:
                return Direction.up;
        }
    }

    public static Direction RandomDirection()
    {
        return (Direction)Random.Range(0, 5);
    }

    /// <summary>
    /// Positions for which Map.OutOfBounds is true are skipped, so edges and corners yield fewer
    /// entries than 4 or 8.
    /// </summary>
    public static List<Vector2> GetAdjacentPositions(Vector2 v, bool withDiagonals = false)
    {
        List<Vector2> adjacentPositions = new List<Vector2>();
        if (withDiagonals)
        {
            foreach (DirectionEight d in GetAllEightDirections())
            {
                Vector2 newV = TranslatePosition(v, d);
                if (!Map.OutOfBounds(newV))
                {
                    adjacentPositions.Add(newV);
                }
            }
        }
        else
        {
            foreach (Direction d in GetAllDirections())
            {
                Vector2 newV = TranslatePosition(v, d);
                if (!Map.OutOfBounds(newV))
                {
                    adjacentPositions.Add(newV);
                }
            }
        }
        return adjacentPositions;
    }

    public static Direction TurnClockwise(Direction d)
    {
        // left is the last real direction (3), so it wraps to up.
        if (d == Direction.left)
        {
            d = Direction.up;
        }
        else
        {
            // Relies on enum order: right (1) plus 1 is down (2).
            d += 1;
        }
        return d;
    }

    public static Direction TurnCounterClockwise(Direction d)
    {
        // up (0) wraps to left; otherwise one is subtracted, e.g. down (2) becomes right (1).
        if(d == Direction.up)
        {
            d = Direction.left;
        }
        else
        {
            d -= 1;
        }
        return d;
    }

    /// <summary>
    /// Only the up/down and left/right pairs count, in either order; none never matches anything.
    /// </summary>
    public static bool AreOppositeDirections(Direction a, Direction b)
    {
        if(a == Direction.up && b == Direction.down)
        {
            return true;
        }
        if (b == Direction.up && a == Direction.down)
        {
            return true;
        }
        if (b == Direction.left && a == Direction.right)
        {
            return true;
        }
        if (a == Direction.left && b == Direction.right)
        {
            return true;
        }
        return false;
    }

    public static DirectionEight FindDirectionFromVectorToVector(Vector2 a, Vector2 b)
    {
        // Turns vector a and vector b into Vector2Int
        a = Utils.Vector2Int(a);
        b = Utils.Vector2Int(b);

        // Used for path finding
        foreach (DirectionEight d in GetAllEightDirections())
        {
            // Tries distances 1 to 6 in each direction and returns the first match. For example, a
            // = (0,0) and b = (3,3) give upRight at i = 3. Identical points, points off a straight
            // or diagonal line, or points 7 or more steps apart give none.
            for (int i = 1; i < 7; i++)
            {
                if (b == TranslatePosition(a, d, i))
                {
                    return d;
                }
            }
        }
        return DirectionEight.none;
    }
}
public enum Direction
{
    up,
    right,
    down,
    left,
    none
}
public enum DirectionEight
{
    none,
    up,
    upRight,
    right,
    rightDown,
    down,
    leftDown,
    left,
    leftUp
}
