/*
 * Base class for pickups on the map. Collecting removes the pickup from its tile, the world object
 * list and the scene before the game controller applies it. Only chips age: each Tick lowers
 * timer, switching to the small sprite at 3 and removing them at 1 or below.
 */
using System.Collections.Generic;
using UnityEngine;

public class Resource : WorldObject
{
    public enum ResourceType { chips, soda, happiness, pizza, pizzaSlice, item, shirleyTemple};
    public int timer;
    public Sprite smallChips;
    public ResourceType resourceType = ResourceType.chips;

    public virtual void Collect(Unit collector)
    {
        // Removal runs before PickUpResource, so the tile is already clear when the pickup is
        // handled.
        RemoveResource();
        gameController.PickUpResource(this, collector);
    }

    public void RemoveResource()
    {
        GetMyTile().ClearResource();
        gameController.allWorldObjects.Remove(this);
        Destroy(gameObject);
    }

    public override void Tick()
    {
        if (resourceType == ResourceType.chips)
        {
            timer--;
            if (timer == 3) //small chips
            {
                mySprite.GetComponent<SpriteRenderer>().sprite = smallChips;
            }
            if (timer <= 1)
            {
                RemoveResource();
            }
        }
    }
}
