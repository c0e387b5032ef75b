/*
 * Stateless helpers shared across the game: a random spread around a value, enum listing, ordering
 * positions or units along a direction, snapping a vector to whole numbers and turning a score
 * into a star rating.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Collections;

public static class Utils
{
    /// <summary>
    /// The spread is a fraction of the value: original 10 with 0.2 gives a random float between 8
    /// and 12.
    /// </summary>
    public static float GetRandomRange(float original, float plusOrMinusRangePercentage)
    {
        float range = original * plusOrMinusRangePercentage;
        float newMax = original + range;
        float newMin = original - range;
        return UnityEngine.Random.Range(newMin, newMax);
    }
    /// <summary>
    /// Values come in the order Enum.GetValues returns them, which is by underlying value.
    /// </summary>
    public static List<T> GetListFromEnum<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>().ToList();
    }
    /// <summary>
    /// Up and right sort descending so the unit furthest in the move direction comes first; an
    /// unknown direction returns an empty list.
    /// </summary>
    public static List<Vector2> SortListByDirection(List<Vector2> unsortedList, Direction d)
    {
        List<Vector2> sortedList = new List<Vector2>();
        switch (d)
        {
            case Direction.up:
                sortedList = unsortedList.OrderByDescending(v => v.y).ToList();
                break;
            case Direction.right:
                sortedList = unsortedList.OrderByDescending(v => v.x).ToList();
                break;
            case Direction.down:
                sortedList = unsortedList.OrderBy(v => v.y).ToList();
                break;
            case Direction.left:
                sortedList = unsortedList.OrderBy(v => v.x).ToList();
                break;
            default:
                break;
        }
        return sortedList;
    }
    /// <summary>
    /// Uses the same ordering as SortListByDirection, keyed on each unit's current position. An
    /// unknown direction also yields an empty list.
    /// </summary>
    public static List<Unit> SortActorsByDirection(List<Unit> unsortedList, Direction d)
    {
        List<Unit> sortedList = new List<Unit>();
        switch (d)
        {
            case Direction.up:
                sortedList = unsortedList.OrderByDescending(v => v.GetPosition().y).ToList();
                break;
            case Direction.right:
                sortedList = unsortedList.OrderByDescending(v => v.GetPosition().x).ToList();
                break;
            case Direction.down:
                sortedList = unsortedList.OrderBy(v => v.GetPosition().y).ToList();
                break;
            case Direction.left:
                sortedList = unsortedList.OrderBy(v => v.GetPosition().x).ToList();
                break;
            default:
                break;
        }
        return sortedList;
    }
    /// <summary>
    /// Casting truncates toward zero: (2.7, -1.6) becomes (2, -1).
    /// </summary>
    public static Vector2 Vector2Int(Vector2 a)
    {
        int x = (int)a.x;
        int y = (int)a.y;
        return new Vector2(x, y);
    }
    /// <summary>
    /// Zero points always gives zero stars. Otherwise the thresholds are inclusive upper bounds:
    /// with twoStar 10 and threeStar 20, 10 points gives 1 star, 11 gives 2 and 21 gives 3.
    /// </summary>
    public static int GetStarLevelForMission(int pts, Mission m)
    {
        if(pts == 0)
        {
            return 0;
        }
        if(pts <= m.twoStar)
        {
            return 1;
        }
        if(pts <= m.threeStar)
        {
            return 2;
        }
        return 3;
    }
}
