/*
 * A pizza pickup whose CreateLilPizzas scatters slices two tiles away in each of the eight
 * directions. Each slice gets the sprite that matches the direction it flew.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class Pizza : Resource
{
    public Sprite up;
    public Sprite upright;
    public Sprite right;
    public Sprite downright;
    public Sprite down;
    public Sprite downleft;
    public Sprite left;
    public Sprite upleft;

    public void CreateLilPizzas()
    {
        gameController.PlayInfo("It's pizza time!");

        List<DirectionEight> allDirections = DirectionTool.GetAllEightDirections();
        foreach (DirectionEight d in allDirections)
        {
            // Each target is two tiles out. A direction whose target is off the map or on a tile
            // that is not completely empty gets no slice, so at most eight slices appear.
            Vector2 newPosition = DirectionTool.TranslatePosition(GetPosition(), d, 2);
            if (Map.OutOfBounds(newPosition) == false)
            {
                if (gameController.map.GetTile(newPosition).IsCompletelyEmpty() == true)
                {
                    // The slice is spawned on the pizza's own tile and then moved, so it travels
                    // outward to its target.
                    GameObject s = gameController.SpawnWorldObject("pizzaSlice", GetPosition());
                    gameController.MoveWorldObjectToPosition(s.GetComponent<WorldObject>(), newPosition, true);
                    s.GetComponent<Resource>().mySprite.GetComponent<SpriteRenderer>().sprite = GetSpriteForDirection(d);
                }
            }
        }
    }

    Sprite GetSpriteForDirection(DirectionEight d)
    {
        switch(d)
        {
            case DirectionEight.up:
                return up;
            case DirectionEight.upRight:
                return upright;
            case DirectionEight.right:
                return right;
            case DirectionEight.rightDown:
                return downright;
            case DirectionEight.down:
                return down;
            case DirectionEight.leftDown:
                return downleft;
            case DirectionEight.left:
                return left;
            case DirectionEight.leftUp:
                return upleft;
        }
        // Any direction without a case falls back to the up sprite.
        return up;
    }

}
