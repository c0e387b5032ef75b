/*
 * Skill that picks a unit standing next to its owner (diagonals excluded), charges all that unit's
 * cooldowns by 10, grants 2 happiness at the target's tile, then plays a spawn effect there and a
 * text event at the owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class KissSkill : Skill
{
    public override List<Vector2> GetListOfTargets()
    {
        // FilterOutUnoccupiedPositions edits the neighbour list in place and returns it, leaving
        // only tiles that hold a unit.
        return gameController.map.FilterOutUnoccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false));
    }

    public override bool OtherConditionsMet()
    {
        return HasAdjacentUnit();
    }

    public override void SpecificSkillCode(Vector2 position = default)
    {
        // The target tile's unit object must carry a Unit component.
        Unit target = gameController.map.GetTile(position).GetUnit().GetComponent<Unit>();
        target.ChargeAllCooldowns(10);
        gameController.GainHappiness(2, position, false);
        gameController.effectManager.PlaySpawnEffect(position);
        SayStuff();
    }

    public void SayStuff()
    {
        gameController.ui.PlayTextEvent("kisssss", owner.GetPosition());
    }

    public override void PlayOtherCondition_FailMessage()
    {
        gameController.ui.PlayMessage("No one around to kiss!!!! So sad!");
    }
}
