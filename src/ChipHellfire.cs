/*
 * A skill that fills every completely empty tile on the map with chips. It pauses the game and
 * scans the whole grid, x in the outer loop and y in the inner one. Each empty tile gets a spawn
 * 0.1 seconds after the previous one. When all spawns are done, the game unpauses and the owner
 * speaks.
 */
using DG.Tweening;
using UnityEngine;

public class ChipHellfire : Skill
{
    public override void SpecialInitActions(){
        FillCooldown();
    }

    public override void SpecificSkillCode(Vector2 position = new Vector2()){
        gameController.Pause();

        Sequence chipSequence = DOTween.Sequence();
        
        Tile[,] tileGrid = gameController.map.newGrid;
        int lenX = tileGrid.GetLength(0);
        int lenY = tileGrid.GetLength(1);
        
        for (int i = 0; i < lenX; i++){
            for (int j= 0; j < lenY; j++)
            {
                Tile t = tileGrid[i,j];
                // Emptiness is tested while the sequence is being built, not when each callback
                // fires later.
                if (t.IsCompletelyEmpty()){
                    // t is declared inside the loop, so each callback keeps its own tile.
                    chipSequence.AppendCallback(delegate() { gameController.SpawnWorldObject("chips", t.GetPosition()); });
                    chipSequence.AppendInterval(0.1f);
                }
            }
        }

        chipSequence.AppendCallback(delegate() { gameController.UnPause(); });
        chipSequence.AppendCallback(delegate() { SayStuff(); });
    }

    public void SayStuff(){
        gameController.ui.PlayTextEvent("CLEANSE THE EARTH", owner.GetPosition());
    }
}
