/*
 * Song behavior that speeds up pawn spawning by lowering the controller's pawnRate while its song
 * plays, lowers it further when powered up with the karaoke machine active, and restores the
 * mission rate on exit.
 */
using UnityEngine;

public class GhoulishAppearance : SongBehavior {

    public int amount;
    public int poweredAmount;
    
    public override void MyActions() {
        GameController gc = FindObjectOfType<GameController>();
        if (gc.currentSong.songType == SongType.GhoulishAppearance) {
            // Each call subtracts again, so repeated calls stack until ExitActions resets the
            // rate.
            gc.pawnRate = gc.pawnRate - amount;
            
        }
    }

    public override void PowerUpActions() {
        GameController gc = FindObjectOfType<GameController>();
        if (gc.theKaraokeMachine.GetComponent<Building>().active) {
            gc.pawnRate = gc.pawnRate - poweredAmount;
        }
    }

    public override void ExitActions() {
        GameController gc = FindObjectOfType<GameController>();
        gc.pawnRate = gc.mission.spawnPawnRate;
    }
}
