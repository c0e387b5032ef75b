/*
 * A song behavior that grants happiness every turn at the karaoke machine's position. It uses
 * pointsPerTurnPowered while the machine is active and pointsPerTurn otherwise.
 */
using UnityEngine;

public class RockinRhubarhb : SongBehavior
{
    public int pointsPerTurn;
    public int pointsPerTurnPowered;

    public override void Tick()
    {
        GameController gameController = FindObjectOfType<GameController>();

        int pointsToGain = pointsPerTurn;

        if(gameController.theKaraokeMachine.GetComponent<KaraokeMachine>().active == true)
        {
            pointsToGain = pointsPerTurnPowered;
        }

        gameController.GainHappiness(pointsToGain, gameController.theKaraokeMachine.GetPosition());
    }
}
