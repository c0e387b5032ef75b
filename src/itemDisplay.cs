/*
 * Shows accessory sprites on a piece. Each Init method activates one accessory and makes its
 * SpriteRenderer the active one, and Update copies currentSortingOrder onto that renderer every
 * frame.
 */
using UnityEngine;
using DG.Tweening;

public class itemDisplay : MonoBehaviour
{
    public Transform dip;
    public Transform shades;
    public Transform shoes;
    public Transform socks;
    public Transform shirt;
    public int currentSortingOrder;
    public SpriteRenderer activeSprite;
    
    
    public void Update() {
        if (activeSprite != null) {
            activeSprite.sortingOrder = currentSortingOrder;
        }
    }

    /// <summary>
    /// Deactivates dip, shades, shoes and shirt but leaves activeSprite set, so Update keeps
    /// applying the sorting order to the last accessory initialized.
    /// </summary>
    public void HideDisplay() {
        dip.gameObject.SetActive(false);
        shades.gameObject.SetActive(false);
        shoes.gameObject.SetActive(false);
        shirt.gameObject.SetActive(false);

    }
    
    public void InitDip() {
        dip.gameObject.SetActive(true);
        activeSprite = dip.gameObject.GetComponent<SpriteRenderer>();
    }

    public void InitShades() {
        shades.gameObject.SetActive(true);
        activeSprite = shades.gameObject.GetComponent<SpriteRenderer>();
    }

    public void InitShirt() {
        shirt.gameObject.SetActive(true);
        activeSprite = shirt.gameObject.GetComponent<SpriteRenderer>();

    }
    
    public void InitShoes() {
        shoes.gameObject.SetActive(true);
        activeSprite = shoes.gameObject.GetComponent<SpriteRenderer>();
    }

    public void Bounce() {
        
    }
}
