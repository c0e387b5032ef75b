/*
 * Gives the parent tile's sprite a colour once, at start: blueTile when that tile is dark, redTile
 * otherwise, so the board shows an alternating pattern.
 */
using UnityEngine;

public class AlternateMusicTile : MonoBehaviour
{
    public Sprite blueTile;
    public Sprite redTile;

    // Start is called before the first frame update
    public void Start()
    {
        if (GetComponentInParent<Tile>().dark){
            GetComponentInParent<Tile>().mySprite.GetComponent<SpriteRenderer>().sprite= blueTile;
        } else {
            GetComponentInParent<Tile>().mySprite.GetComponent<SpriteRenderer>().sprite= redTile;

        }
    }

    
}
