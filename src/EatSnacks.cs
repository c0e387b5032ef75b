/*
 * A skill that, when any tile in the owner's current row holds chips or soda, pauses the game and
 * consumes those snacks one at a time. Each snack grants 6 happiness at its own position.
 * OtherConditionsMet gates the skill, SpecificSkillCode builds a timed DOTween sequence that ends
 * by unpausing and showing a text event, and PlayOtherCondition_FailMessage reports the unmet
 * condition.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EatSnacks : Skill
{
    public override bool OtherConditionsMet()
    {
        // Figures out whether snacks are on this row...
        int snacksOnRow = 0;
        // Scans every column x from 0 to Map.gridSize - 1 at the owner's y.
        for (int i = 0; i < Map.gridSize; i++)
        {
            Vector2 p = new Vector2(i, owner.GetPosition().y);
            if (gameController.map.GetTile(p).HasChipsOrSoda())
            {
                snacksOnRow++;
            }
        }
        return (snacksOnRow > 0);
    }
    public override void SpecificSkillCode(Vector2 position = new Vector2())
    {
        // First pause the game
        gameController.Pause();

        List<Vector2> positionsWithSnacks = new List<Vector2>();
        for (int i = 0; i < Map.gridSize; i++)
        {
            Vector2 p = new Vector2(i, owner.GetPosition().y);
            if (gameController.map.GetTile(p).HasChipsOrSoda())
            {
                positionsWithSnacks.Add(p);
            }
        }

        // Each snack gets a callback and then a 0.2 s wait, so three snacks take 0.6 s before the
        // game unpauses.
        Sequence s = DOTween.Sequence();
        foreach (Vector2 p in positionsWithSnacks)
        {
            Tile t = gameController.map.GetTile(p);
            if (t.HasChipsOrSoda())
            {
                // t is declared inside the loop, so each lambda keeps its own tile; GetResource
                // runs when the callback fires, not while the sequence is built.
                s.AppendCallback(() => RemoveResourceAndGainStuff(t.GetResource()));
            }
            s.AppendInterval(0.2f);
        }
        s.AppendCallback(() => gameController.UnPause());
        s.AppendCallback(() => SayStuff());
    }

    public void RemoveResourceAndGainStuff(WorldObject r)
    {
        r.GetComponent<Resource>().RemoveResource();
        gameController.GainHappiness(6, r.GetPosition(), false);
    }

    public void SayStuff()
    {
        gameController.ui.PlayTextEvent("gobble gobble gobble", owner.GetPosition());
    }

    public override void PlayOtherCondition_FailMessage()
    {
        gameController.ui.PlayMessage("There's no snacks on this row to munch!! Blah!");
    }
}
