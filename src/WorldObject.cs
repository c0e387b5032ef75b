using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WorldObject : MonoBehaviour
{
    //Sprite stuff
    public GameController gameController; //reference to controller
    [HideInInspector] public GameObject myShadow; //Instance of my shadow
    public GameObject mySprite; //my representation
    public GameObject shadowPrefab; //Sprite for my shadow
    public int mySortingOrder;
    public string description; //a one-liner about this object
    public string properName; //my full name
    // Start is called before the first frame update
    public void Start()
    {
        if (gameController == null)
            gameController = GameObject.FindObjectOfType<GameController>();
        ResetSortingOrder();
    }

    public Vector2 GetPosition()
    {
        return new Vector2(this.transform.position.x, this.transform.position.y);
    }

    //Set the position of this object
    public virtual void SetPosition(Vector2 newPos, bool animated = true)
    {
        // Snaps the target to whole numbers so the object always lands on a tile centre, e.g.
        // (2.6, 3.2) becomes (3, 3) if Utils.Vector2Int rounds.
        newPos = Utils.Vector2Int(newPos);
        if (animated)
        {
            AnimateToPosition(newPos);
        }
        else
        {
            this.transform.position = new Vector3(newPos.x, newPos.y);

            // Only the instant path checks the tile here; the animated path never calls CheckTile.
            CheckTile();
        }
    }

    public virtual void AnimateToPosition(Vector2 newPos)
    {
        // Registered here and removed only in ReallyFinish, so the entry stays until the move
        // tween, bounce and step sound have all run.
        gameController.currentlyAnimatingObjects.Add(this.gameObject);
        // The tween lasts half a second; FinishAnimating then chains a 0.2 second bounce, so a
        // move holds its lock for about 0.7 seconds.
        this.transform.DOMove(new Vector3(newPos.x, newPos.y), .5f).OnComplete(FinishAnimating);
    }

    public void FinishAnimating()
    {
        ResetSortingOrder();
        Bounce();

        gameController.soundManager.PlaySound(gameController.soundManager.step, .75f);
    }

    public void Bounce()
    {
        // Jumping to its own position gives a small hop in place of height 0.05 before the lock is
        // released.
        this.transform.DOJump(this.transform.position, .05f, 1, .2f).OnComplete(ReallyFinish);
    }

    public void VisualFallFromAbove()
    {
        //Draw on top while falling - the order is reset when the bounce finishes
        mySprite.GetComponent<SpriteRenderer>().sortingOrder = 5;
        // Lifts the sprite 0.6 units above its local position so the tween below can drop it back
        // to 0.
        mySprite.transform.localPosition = new Vector2(mySprite.transform.localPosition.x, mySprite.transform.localPosition.y + .6f);

        //bounce the sprite
        mySprite.transform.DOLocalMoveY(0, .5f).SetEase(Ease.InBack).OnComplete(VisualBounce);
    }

    public void VisualBounce()
    {
        // Restoring the sorting order only after this bounce keeps the falling sprite drawn over
        // its neighbours until it has landed.
        mySprite.transform.DOJump(mySprite.transform.position, .06f, 1, .2f).OnComplete(ResetSortingOrder);
    }

    //An action to be performed after an animation completes
    void ReallyFinish()
    {
        //STOP the lock on the tile
        gameController.currentlyAnimatingObjects.Remove(this.gameObject);

        //DIE if you want to
        if (this.GetComponent<Unit>() && this.GetComponent<ChessPiece>().shouldDisappearAfterMovement)
        {
            KillMe();
        }
    }

    //Points for anticipation stuff
    public virtual void Tick()
    {

    }

    //Points for actually performing an action (i.e, Coal acts immediately after his target does a turn if he's within range)
    public virtual void CheckTile()
    {
    }

    public virtual void Activate()
    {
        
    }

    public void SetSortingOrder(int amt)
    {
        mySprite.GetComponent<SpriteRenderer>().sortingOrder = amt;

        if (GetComponent<Unit>() && GetComponent<Unit>().myItemDisplay != null)
        {
            // The carried item draws one layer above its owner so it is never hidden behind it.
            GetComponent<Unit>().myItemDisplay.currentSortingOrder = amt + 1;
        }
        
    }

    public void ResetSortingOrder()
    {
        mySprite.GetComponent<SpriteRenderer>().sortingOrder = mySortingOrder;

        if(GetComponent<Unit>() && GetComponent<Unit>().myItemDisplay!=null)
            GetComponent<Unit>().myItemDisplay.currentSortingOrder = mySortingOrder + 1;
    }

    public Tile GetMyTile()
    {
        return gameController.map.GetTile(GetPosition());
    }

    //One way to die
    public virtual void KillMe()
    {
        //Give us our old look
        if (gameController.currentlySelectedUnit != this)
            gameController.ui.HidePassiveSkills();

        if (GetComponent<ChessPiece>())
            GetComponent<ChessPiece>().PerformDeathActions();

        if (GetComponent<Unit>())
        {
            //Retain my items
            if (GetComponent<Unit>().passiveSkills[0] != null)
            {
                gameController.SpawnItem(GetComponent<Unit>().passiveSkills[0].associatedItemType, GetPosition());
            }

            // The tile is found from the current position, so it must be cleared before the object
            // is destroyed.
            GetMyTile().ClearUnit();
        }

        if (GetComponent<Resource>())
            GetMyTile().ClearResource();

        // Destroy the gameObject
        gameController.allWorldObjects.Remove(this);
        Destroy(this.gameObject);
    }

    //If you click this
    public void Jiggle()
    {
        mySprite.transform.DOPunchScale(new Vector3(1.01f, 1.01f, 1f), .6f, 4, .1f);
        mySprite.transform.DOJump(this.transform.position, .2f, 1, .8f);
    }

    public void Jump()
    {
        // The Z twist is picked from -8 to 7, since the int overload excludes the upper bound.
        int rand = Random.Range(-8, 8);

        mySprite.transform.DOJump(this.transform.position, .2f, 1, .5f);
        mySprite.transform.DOPunchRotation(new Vector3(1, 1, rand), .4f, 3, .1f);
    }

    public virtual string GetDescription()
    {
        return description;
    }
}
