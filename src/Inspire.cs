/*
 * A skill that targets units on tiles next to its owner and can be used only when such a unit
 * exists. Using it charges the target's cooldowns, raises happiness, plays an effect at the target
 * and shows text over the owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inspire : Skill
{
    public override List<Vector2> GetListOfTargets() {
        // Empty adjacent tiles are filtered out, so only occupied positions can be chosen.
        return gameController.map.FilterOutUnoccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false));
    }
    public override bool OtherConditionsMet() {
        return HasAdjacentUnit();
    }
    public override void SpecificSkillCode(Vector2 position = new Vector2()) {
        // Assumes the target tile holds a unit. The target gains 10 cooldown and the party gains 2
        // happiness.
        Unit u = gameController.map.GetTile(position).GetUnit().GetComponent<Unit>();
        u.ChargeAllCooldowns(10);
        gameController.GainHappiness(2, position);
        gameController.effectManager.PlaySpawnEffect(position);
        SayStuff();
    }

    public void SayStuff() {
        // The text appears over the skill's owner, not over the target.
        gameController.ui.PlayTextEvent("DAZZLING!", owner.GetPosition());
    }
}
