/*
 * Chess piece that climbs one row at a time on its own timer and offers diagonal moves only onto
 * resources. Tick counts turns, skips the turn after a move, and steps up one row once the
 * randomised interval has elapsed and the tile ahead allows it. On reaching row 5, CheckTile
 * either upgrades the pawn at once during a CoolSong or marks it as upgradeable. While working it
 * does not tick and instead hops on a 0.7 s rhythm.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Pawn : ChessPiece
{
    public int turnsToMove;
    int effectiveTurnsToMove;
    int turnTimer;
    public bool working;
    public bool movedThisTurn;
    float danceTimer;
    public GameObject myHeadphones;
    public GameObject myUpgradeIndicator;

    public void Update()
    {
        if (!working) { return; }
        danceTimer += Time.deltaTime;
        if (danceTimer > 0.7f)
        {
            danceTimer = 0;
            transform.DOLocalJump(transform.position, 0.2f, 1, 0.5f);
            transform.DOPunchRotation(new Vector3(0, 0, Random.Range(-20, 20)), 0.4f, 3, 0.2f);
        }
    }

    public void SetUpgradeable()
    {
        myUpgradeIndicator.SetActive(true);
    }

    public void TurnOnHeadphones()
    {
        myHeadphones.SetActive(true);
    }

    public override void Init()
    {
        movedThisTurn = false;
        SetTimer();
    }

    void SetTimer()
    {
        // The integer Random.Range(-1, 1) yields -1 or 0, so with turnsToMove 3 the interval is 2
        // or 3 turns.
        effectiveTurnsToMove = Random.Range(-1, 1) + turnsToMove;
    }

    public override List<Vector2> GetAllMoves()
    {
        List<Vector2> movesToReturn = new List<Vector2>();

        Unit thisUnit = GetComponent<Unit>();
        Vector2 leftUpCoord = DirectionTool.TranslatePosition(thisUnit.GetPosition(), DirectionEight.leftUp, 1);
        // Both diagonal targets are one row up. Results are returned as offsets such as (-1, 1),
        // not as board coordinates.
        Vector2 upRightCoord = DirectionTool.TranslatePosition(thisUnit.GetPosition(), DirectionEight.upRight, 1);
        
        if (!Map.OutOfBounds(leftUpCoord))
        {
            bool resourceNearby = GetComponent<Unit>().gameController.map.GetTile(leftUpCoord).HasResource();
            // A diagonal counts only when CanMoveTo allows it and the target tile holds a
            // resource.
            if (CanMoveTo(leftUpCoord) && resourceNearby)
            {
                movesToReturn.Add(new Vector2(-1, 1));
            }
        }

        if (!Map.OutOfBounds(upRightCoord))
        {
            bool resourceNearby = GetComponent<Unit>().gameController.map.GetTile(upRightCoord).HasResource();
            if (CanMoveTo(upRightCoord) && resourceNearby)
            {
                movesToReturn.Add(new Vector2(1, 1));
            }
        }

        return movesToReturn;
    }

    public override void Tick()
    {
        // A working pawn skips both the timer and base.Tick.
        if(working) {
            return;
        }

        // The timer still grows on the skipped turn after a move, so that turn counts toward the
        // next climb, but base.Tick is not called on it.
        turnTimer ++;

        if(movedThisTurn)
        {
            movedThisTurn = false;
            return;
        }
        // every few turns, move up if you can
        if(turnTimer >= effectiveTurnsToMove)
        {
            Unit thisUnit = GetComponent<Unit>();
            GameController gameController = thisUnit.gameController;
            Vector2 newPos = new Vector2(thisUnit.GetPosition().x, thisUnit.GetPosition().y + 1);

            // When the tile ahead is blocked the timer is not reset, so the pawn retries on every
            // later tick.
            if (!Map.OutOfBounds(newPos) && CanMoveTo(newPos))
            {
                gameController.MoveWorldObjectToPosition(thisUnit, newPos, true);
                turnTimer = 0;
                SetTimer();
            }
        }

        base.Tick();
    }

    public override void CheckTile()
    {
        // Row 5 is the top row at the default gridSize.
        if(GetComponent<Unit>().GetPosition().y >= 5)
        {
            GameController gameController = FindObjectOfType<GameController>();
            if(gameController.currentSong.songType == SongType.CoolSong)
            {
                // The karaoke machine's active flag is passed along to the upgrade.
                gameController.UpgradePawn(GetComponent<Unit>(), null, true, gameController.theKaraokeMachine.GetComponent<KaraokeMachine>().active);
            } else {
                SetUpgradeable();
            }
            
        }
        base.CheckTile();
    }
}
