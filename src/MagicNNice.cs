using UnityEngine;
using DG.Tweening;

/// <summary>
/// Song that lowers the snack spawner's rate value while active and restores it on exit.
/// </summary>
public class MagicNNice : SongBehavior
{
    public int snackRateIncrease;
    public int snackRateIncreasePowered;

    public override void MyActions()
    {
        GameController gameController = GameObject.FindObjectOfType<GameController>();
        // Both this and the powered-up action set the rate from unmodifiedRate, so repeated calls
        // do not stack.
        gameController.resourceSpawner.rate = gameController.resourceSpawner.unmodifiedRate - snackRateIncrease;
        gameController.ui.PlayTextEvent("SNACK RATE INCREASED", new Vector2(2f, 5f));
    }

    public override void PowerUpActions()
    {
        GameController gameController = GameObject.FindObjectOfType<GameController>();
        gameController.resourceSpawner.rate = gameController.resourceSpawner.unmodifiedRate - snackRateIncreasePowered;
        gameController.ui.PlayTextEvent("SNACK RATE SUPERPOWERED!", new Vector2(2f, 6f));
    }

    public override void ExitActions()
    {
        GameController gameController = GameObject.FindObjectOfType<GameController>();
        // Exit restores the unmodified rate.
        gameController.resourceSpawner.rate = gameController.resourceSpawner.unmodifiedRate;
    }
}
