/*
 * Moves a board piece on the game map. SetPosition either snaps the transform or hands off to the
 * attached Unit. AnimateToPosition picks a DOTween jump or slide, and when collectAndMove is set
 * it also queues resource pickups along the straight path. Both animations end in FinishAnimating,
 * which has the Unit check its landing tile, reset sorting order and bounce. CanMoveTo rejects
 * working pawns, off-map positions and tiles holding a unit or building, and the empty virtual
 * methods are hooks for subclasses.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ChessPiece : MonoBehaviour
{
    public List<Vector2> standardMoves;

    public float jumpPower, jumpDuration, randomRotationAmount;
    public bool collectAndMove;

    [HideInInspector]
    public bool shouldDisappearAfterMovement;
    public enum MovementStyle { jump, slide }
    public MovementStyle myMovementStyle;

    public virtual void SetPosition(Vector2 newPos, bool animated = true)
    {
        

        if(animated)
        {

            // Needs a Unit component on the same GameObject, as do most methods here.
            gameObject.GetComponent<Unit>().AnimateToPosition(newPos);
        }
        else
        {
            transform.position = newPos;
        }
    }
    public void AnimateToPosition(Vector2 newPos)
    {
        // The pickup sequence runs alongside the movement tween rather than before it, so
        // resources are collected while the piece travels.
        if (collectAndMove)
            MoveCollect(newPos);

        switch(myMovementStyle)
        {
            
            case (MovementStyle.jump):
                JumpToPosition(newPos);
                break;

            case (MovementStyle.slide):
                StandardMove(newPos);
                break;
        }
    }

    public virtual List<Vector2> GetAllMoves()
    {
        // Returns the list itself, so a caller that edits it changes this piece's moves.
        return standardMoves;
    }
    public virtual void Init()
    {

    }

    public void StandardMove(Vector2 newPos)
    {
        // The slide reuses jumpDuration as its length and calls FinishAnimating when the tween
        // completes.
        transform.DOMove(newPos, jumpDuration, false).OnComplete(FinishAnimating).SetEase(Ease.InQuad);
        GetComponent<Unit>().gameController.soundManager.PlaySound(GetComponent<Unit>().gameController.soundManager.slide, .55f);
    }
    public void JumpToPosition(Vector2 newPos)
    {


        GameObject mySprite = GetComponent<Unit>().mySprite;
        GameObject myShadow = GetComponent<Unit>().shadowPrefab;

        GetComponent<Unit>().SetSortingOrder(10);

        GetComponent<Unit>().gameController.soundManager.PlaySound(GetComponent<Unit>().gameController.soundManager.jump, 0.75f);

        // The tilt takes the first 60% of the jump. With jumpDuration 1, the piece rotates over
        // 0.6s, then straightens from 0.6s to 0.85s, before landing at 1.0s.
        float buildTime = jumpDuration * 0.6f;

        // The shadow is parented to the map and glides linearly to the target over the same
        // duration. Its reference lives on the Unit, so KillShadow destroys whichever shadow is
        // stored there at that moment.
        GetComponent<Unit>().myShadow = Instantiate(myShadow, transform.position, Quaternion.identity, GetComponent<Unit>().gameController.map.transform);

        GetComponent<Unit>().myShadow.transform.DOMove(newPos, jumpDuration).OnComplete(KillShadow);

        GetComponent<Unit>().myShadow.transform.GetChild(0).transform.DOScale(0.9f, 0.25f);

        Sequence s = DOTween.Sequence();

        //up and down
        s.Append(transform.DOJump(newPos, jumpPower, 1, jumpDuration).SetEase(Ease.Linear));


        //when landing, check the tile.
        s.AppendCallback(FinishAnimating);

        float randomRotation = Random.Range(-randomRotationAmount, randomRotationAmount);
        // Inserting at time 0 makes the rotation play at the same time as the jump instead of
        // after it.
        s.Insert(0, transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, randomRotation), buildTime));
        s.Insert(buildTime, transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.25f));
    }
    void ShadowUp()
    {
        GetComponent<Unit>().myShadow.transform.GetChild(0).transform.DOScale(1f, 0.3f);

    }
    void KillShadow()
    {
        Destroy(GetComponent<Unit>().myShadow);
    }

    public void FinishAnimating()
    {
        GetComponent<Unit>().CheckTile();
        GetComponent<Unit>().ResetSortingOrder();
        GetComponent<Unit>().Bounce();
    }

    public void MoveCollect(Vector2 newPos)
    {
        GameController gameController =  GetComponent<Unit>().gameController;

        Sequence s = DOTween.Sequence();

        Vector2 myPos = GetComponent<Unit>().GetPosition();
        // If the target is not on one of the eight directions, nothing is queued, but the movement
        // itself still happens.
        DirectionEight direction = DirectionTool.FindDirectionFromVectorToVector(myPos, newPos);
        if(direction == DirectionEight.none)
        {
            Debug.Log("myPos: " +myPos +". newPos: " + newPos);
            Debug.LogError("How can this be");
            return;//this shouldn't happen.
        }

        Vector2 tilePos = new Vector2(0, 0);
        // Walks at most six tiles from the piece, stopping at the map edge or at newPos. Each tile
        // adds 0.2s, so a resource three tiles away is collected 0.4s in. Item resources are
        // skipped.
        for (int i = 1; i < 7; i++)
        {
            tilePos = DirectionTool.TranslatePosition(myPos, direction, i);
            if (Map.OutOfBounds(tilePos))
            {
                break;
            }

            Tile myTile;
            myTile = gameController.map.GetTile(tilePos);


            if(myTile.HasResource())
            {
                if(myTile.GetResource().GetComponent<Resource>().resourceType != Resource.ResourceType.item)
                {
                    s.AppendCallback(() => CollectResource(myTile));
                }
            }

            s.AppendInterval(0.2f);

            if (tilePos == newPos)
                break; //basically we've reached the end of the slide, the piece shifted into this spot already.

        }
    }

    public void CollectResource(Tile t)
    {
        t.GetResource().GetComponent<Resource>().Collect(GetComponent<Unit>());
    }

    public bool CanMoveTo(Vector2 pos)
    {
        Map myMap = GetComponent<Unit>().gameController.map;

        if (GetComponent<Pawn>() && GetComponent<Pawn>().working)
        {
            return false;
        }

        // The bounds check must come before GetTile below, which is called with this position.
        if (Map.OutOfBounds(pos))
        {
            return false;
        }

        if (myMap.GetTile(pos).HasUnit())
        {
            return false;
        }

        if (myMap.GetTile(pos).HasBuilding())
        {
            return false;
        }

        return true;
    }

    public virtual void Tick()
    {

    }
    public virtual void CheckTile()
    {

    }

    public virtual void PerformDeathActions()
    {

    }
}
