/*
 * A pawn skill that sends its owner off the board to run one of three stations: the fridge, the
 * snack bar or the karaoke machine. Targets are the positions of stations that exist and are not
 * yet active, and the skill is usable only when there is at least one. Using it pauses the game,
 * loads the pawn into the chosen station and jumps it there, then unpauses in Finish when the jump
 * completes. The turn is passed at once, without waiting for the animation.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WorkIt : Skill
{
    private WorldObject selectedThing;

    /// <summary>
    /// A station is offered only when it exists and its active flag is off, so a station already
    /// running can't be picked again.
    /// </summary>
    public override List<Vector2> GetListOfTargets()
    {
        var returnList = new List<Vector2>();
        if (gameController.theFridge != null)
        {
            if (!gameController.theFridge.GetComponent<Fridge>().active)
            {
                returnList.Add(gameController.theFridge.GetPosition());
            }
        }
        if (gameController.theSnackBar != null)
        {
            if (!gameController.theSnackBar.GetComponent<SnackBar>().active)
            {
                returnList.Add(gameController.theSnackBar.GetPosition());
            }
        }
        if (gameController.theKaraokeMachine != null)
        {
            if (!gameController.theKaraokeMachine.GetComponent<KaraokeMachine>().active)
            {
                returnList.Add(gameController.theKaraokeMachine.GetPosition());
            }
        }
        return returnList;
    }
    public override bool OtherConditionsMet()
    {
        return GetListOfTargets().Count > 0;
    }
    /// <summary>
    /// The snack bar and the fridge are matched by exact position. Any other position picks the
    /// karaoke machine and powers up the current song.
    /// </summary>
    public override void SpecificSkillCode(Vector2 position = new Vector2())
    {
        gameController.Pause();
        selectedThing = gameController.theKaraokeMachine;
        if (gameController.theSnackBar != null && position == gameController.theSnackBar.GetPosition())
        {
            selectedThing = gameController.theSnackBar;
            gameController.ui.PlayTextEvent("GET YER CHIPS HERE!", new Vector2(2.5f, 3.5f));
        }
        else if (gameController.theFridge != null && position == gameController.theFridge.GetPosition())
        {
            selectedThing = gameController.theFridge;
            gameController.ui.PlayTextEvent("I'M ON SODA DUTY!", new Vector2(2.5f, 3.5f));
        }
        else
        {
            selectedThing = gameController.theKaraokeMachine;
            gameController.PowerUpCurrentSong();
        }
        selectedThing.GetComponent<Building>().LoadPawn(owner.gameObject);
        // Working from here on, so the pawn no longer climbs while it jumps to the station.
        owner.GetComponent<Pawn>().working = true;
        gameController.PlayInfo("Pawn's gonna work the " + selectedThing.properName);
        // Clearing the tile frees the square as the pawn leaves for the station.
        owner.GetMyTile().ClearUnit();
        // Finish runs when this two-second jump ends and lifts the pause started above. The punch
        // tweens play alongside the jump.
        owner.transform.DOJump(selectedThing.GetComponent<Building>().pawnPosition.position, 1.7f, 1, 2f).SetEase(Ease.InOutSine).OnComplete(Finish);
        owner.transform.DOPunchScale(new Vector3(3, 3, 3), 1.5f, 1, 0.1f);
        owner.transform.DOPunchRotation(new Vector3(0, 0, 400), 1.5f, 2, 0.2f).SetEase(Ease.InOutQuint);
        gameController.DeselectCurrentUnit();
        // The pawn has left the board, so its card goes too and can't send it to a second station.
        gameController.ui.ClearSkillCards();
    }
    /// <summary>
    /// Only the karaoke machine adds the headphones and the powered-up visual.
    /// </summary>
    private void Finish()
    {
        gameController.UnPause();
        if (selectedThing == gameController.theKaraokeMachine)
        {
            owner.GetComponent<Pawn>().TurnOnHeadphones();
            gameController.theKaraokeMachine.GetComponent<KaraokeMachine>().poweredUp.SetActive(true);
        }
    }
    public void SayStuff()
    {
        gameController.ui.PlayTextEvent("kisssss", owner.GetPosition());
    }
    public override void PlayOtherCondition_FailMessage()
    {
        gameController.ui.PlayMessage("There's nowhere for you to work, Pawn! You're sweet, though.");
    }
    /// <summary>
    /// The skill resolves first, then control returns to player mode and the turn passes while the
    /// jump is still playing.
    /// </summary>
    public override void Execute(Vector2 position = new Vector2())
    {        
        SpecificSkillCode(position);
        gameController.currentMode = GameMode.playerTurn;
        gameController.PassTurn();
        gameController.soundManager.PlaySound(gameController.soundManager.spell, .75f);
    }


}
