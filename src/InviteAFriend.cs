/*
 * Skill that spawns a random chess piece at the map's new-piece position, usable only while the
 * map can spawn a unit; each use raises maxCooldown by one.
 */
using UnityEngine;

public class InviteAFriend : Skill
{

    
    public override void SpecificSkillCode(Vector2 position = new Vector2()) {
        gameController.SpawnWorldObject("randomchesspiece", gameController.map.GetNewPieceSpawnPosition());
        gameController.ui.PlayTextEvent("Hey! We're chillin out!", owner.GetPosition());
        maxCooldown = maxCooldown + 1;
    }

    public override bool OtherConditionsMet() {
        return gameController.map.CanSpawnNewUnit();
    }
}
