/*
 * A skill that drops chips, or soda when actuallySpawnSodas is set, onto every free tile next to
 * its owner. The game is paused while a timed sequence spawns the items one after another. The
 * sequence then unpauses the game and shows a line of speech. The skill can only be used while at
 * least one adjacent tile is free.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BroughtChips : Skill
{
    public bool actuallySpawnSodas;

    public override bool OtherConditionsMet(){
        // must have at least 1 surrounding tile with space
        List<Vector2> posses = gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
        return posses.Count > 0;
    }

    public override void SpecificSkillCode(Vector2 position = new Vector2()){
        gameController.Pause();

        // The free tiles are worked out again at cast time, so the result reflects the board as it
        // stands now rather than when the condition was checked.
        List<Vector2> posses = gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
        Sequence chipSequence = DOTween.Sequence();
        foreach (Vector2 pos in posses){
            // DOTween Callback
            string spawn = "chips";
            if (actuallySpawnSodas) { spawn = "soda"; }
            // Each pass of the loop captures its own pos, so each callback spawns on a different
            // tile.
            chipSequence.AppendCallback(delegate() { gameController.SpawnWorldObject(spawn, pos); });
            
            // DOTween Wait
            chipSequence.AppendInterval(0.2f);
        }

        // DOTween Callback
        chipSequence.AppendCallback(delegate() { gameController.UnPause(); });
        // The speech is queued after the unpause, so it appears once the last item has landed.
        chipSequence.AppendCallback(delegate() { SayStuff(); });
    }

    public void SayStuff(){
        if (actuallySpawnSodas) {
            gameController.ui.PlayTextEvent("Whoooo wants SODAAAAAA!?", owner.GetPosition());
        } else {
            gameController.ui.PlayTextEvent("I brought some CHIPS!", owner.GetPosition());
        }
    }

    public override void PlayOtherCondition_FailMessage(){
        gameController.ui.PlayMessage("Nowhere to drop those yummy chips!");
    }
}
