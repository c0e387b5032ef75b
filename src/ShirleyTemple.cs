/*
 * A resource whose SwapItUp exchanges the given object with the first world object named Bee. It
 * moves both objects and places each in the other's tile, then grants 6 happiness at the given
 * object's position.
 */
using UnityEngine;

public class ShirleyTemple : Resource
{
    public void SwapItUp(WorldObject u)
    {
        GameController gc = FindObjectOfType<GameController>();

        Vector2 beePosition;
        Vector2 otherPosition = u.GetPosition();
        beePosition = new Vector2();
        // If no Bee is found, beeObj stays the first world object and beePosition stays (0, 0).
        // When the given object is itself the bee, no swap happens but happiness is still gained.
        WorldObject beeObj = gc.allWorldObjects[0];
        foreach(WorldObject w in gc.allWorldObjects)
        {
            if(w.properName == "Bee")
            {
                beePosition = w.GetPosition();
                beeObj = w;
                break;
            }
        }

        if(beeObj != u)
        {
            gc.MoveWorldObjectToPosition(beeObj, otherPosition);
            gc.MoveWorldObjectToPosition(u, beePosition);

            gc.map.GetTile(beePosition).PlaceThing(u);
            gc.map.GetTile(otherPosition).PlaceThing(beeObj);
            gc.PlayInfo("CHAAAAAAAAAAANGE PLACES!");
            gc.effectManager.PlaySpawnEffect(otherPosition);
            gc.effectManager.PlaySpawnEffect(beePosition);
        }

        gc.GainHappiness(6, u.GetPosition());
    }
}
