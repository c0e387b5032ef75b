/*
 * A clickable stage marker on the world map. Lock and Unlock tint the sprite and set locked, which
 * OvermapController.NodeClicked checks. A mouse press on the node's collider forwards the click to
 * the controller, which Start finds in the scene when it is not assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OvermapNode : MonoBehaviour
{
    public OvermapController overmapController;
    public SpriteRenderer mySprite;
    public GameObject highlightGraphic;
    public int stageNumber;
    public Mission myMission;
    public bool locked;
    public Color pinkColor;
    public Color darkenedColor;

    private void Start()
    {
        if(overmapController == null)  {
            overmapController = FindObjectOfType<OvermapController>();
        }
    }

    private void Update()
    {
    }

    public void Lock()
    {
        mySprite.color = darkenedColor;
        locked = true;
    }

    public void Unlock()
    {
        mySprite.color = pinkColor;
        locked = false;
    }

    public void Highlight()
    {
        highlightGraphic.SetActive(true);
    }

    private void OnMouseDown()
    {
        overmapController.NodeClicked(this, false, true);
    }
}
