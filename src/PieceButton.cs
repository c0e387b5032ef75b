/*
 * Button that stores a unit prefab and shows its sprite and properName. The prefab needs a Unit
 * whose mySprite has a SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class PieceButton : MonoBehaviour
{
    public GameObject myUnitPrefab;
    public Image mySprite;
    public TextMeshProUGUI myText;

    public void LoadPiece(GameObject newPiece)
    {
        myUnitPrefab = newPiece;
        mySprite.sprite = myUnitPrefab.GetComponent<Unit>().mySprite.GetComponent<SpriteRenderer>().sprite;
        myText.text = myUnitPrefab.GetComponent<Unit>().properName;
    }
}
