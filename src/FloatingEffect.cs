/*
 * An icon that rises, fades and rotates once, then destroys itself. Init chooses between a centred
 * icon and a visible quantity label before starting the animation. While alive it is listed in
 * GameController.currentlyAnimatingObjects, and Kill removes it again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class FloatingEffect : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image resourceImage;
    public GameController gameController;
    public Resource.ResourceType myResourceType;

    public void Init(int quantity, Resource.ResourceType t)
    {
        myResourceType = t;
        if(quantity == 1)
        {
            resourceImage.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        }
        else
        {
            text.gameObject.SetActive(true);
            text.text = quantity.ToString();
        }
        Animate();
    }

    private void Animate()
    {
        gameController = FindObjectOfType<GameController>();
        gameController.currentlyAnimatingObjects.Add(gameObject);

        // Initialize Sequence
        Sequence s = DOTween.Sequence();

        // find the new position
        float d = Camera.main.pixelHeight / 20;
        // pixelHeight is an int, so the division truncates: a 1080-pixel camera moves it up 54.
        Vector2 newPosition = new Vector2(transform.position.x, transform.position.y + d);            
        s.Append(transform.DOMove(newPosition, .8f));
        s.Append(resourceImage.DOColor(new Color(1, 1, 1, 0), .3f));

        // The 1.1 s rotation starts at 0 and spans the 0.8 s move plus the 0.3 s fade, ending just
        // as Kill runs.
        s.Insert(0, transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 90), 1.1f));

        s.AppendCallback(() => Kill());
    }

    private void Kill()
    {
        gameController.currentlyAnimatingObjects.Remove(gameObject);
        Destroy(gameObject);
    }
}
