using UnityEngine;
using DG.Tweening;

/// <summary>
/// One grid cell. It holds references to at most one unit, one resource and one building, and
/// offers has, get and clear queries over them. It turns clicks into game actions according to the
/// GameController's current mode. Highlighting methods set the selected flag, which OnMouseDown
/// reads to decide whether a click confirms a move or skill target or cancels it. It also owns cell
/// visuals: the music indicator, the happy glow tween and the tutorial highlight.
/// </summary>
public class Tile : WorldObject
{
    /// <summary>
    /// PlaceThing overwrites a slot, and the Clear methods only drop the reference without touching
    /// the object itself.
    /// </summary>
    public WorldObject resource;
    public WorldObject building;
    public WorldObject unit;
    public bool selected;
    public GameObject selectionBoxGraphic;
    public GameObject selectionBoxGraphic_Building;
    public GameObject UNITSELECTED;
    public bool dark;
    public Sprite darkSprite;
    public SpriteRenderer happyGlow;
    public GameObject music;
    public GameObject tutorialHighlight;
    public bool hasMusic;

    public void startMusic()
    {
        music.SetActive(true);
        hasMusic = true;
    }

    public void stopMusic()
    {
        music.SetActive(false);
        hasMusic = false;
    }

    public bool HasKaraokeMachine()
    {
        if (building == null)
        {
            return false;
        }
        // The component converts to bool through Unity's object conversion, which is true when the
        // building carries a KaraokeMachine.
        return building.GetComponent<KaraokeMachine>();
    }
    public void InitializeTile()
    {

    }
    public void OnMouseDown()
    {
        if (gameController.WaitingForAnimation())
        {
            return;
        }
        // The mode checks are separate ifs, not else-ifs, so a mode change made in one block is
        // seen by the blocks below during the same click. Cancelling a move sets playerTurn, so
        // that click then also runs the playerTurn handling for this tile.
        if (gameController.currentMode == GameMode.moveMode)
        {
            if (selected)
            {
                gameController.MoveWorldObjectToPosition(gameController.currentlySelectedUnit, GetPosition(), true);
                if (gameController.currentlySelectedUnit.GetComponent<Pawn>())
                {
                    gameController.currentlySelectedUnit.GetComponent<Pawn>().movedThisTurn = true;
                }
                // A confirmed move sets worldTurn, which none of the later blocks handle, so the
                // click ends here.
                gameController.currentMode = GameMode.worldTurn;
                gameController.DeselectCurrentUnit();

            }
            else
            {
                gameController.map.ClearSelectionBoxes();
                gameController.DeselectCurrentUnit();
                gameController.currentMode = GameMode.playerTurn;
                gameController.soundManager.PlaySound(gameController.soundManager.cancel);
            }
        }
        // Inspection runs building, then unit, then resource, then music, so a building's
        // description hides any unit on the same tile.
        if (gameController.currentMode == GameMode.playerTurn)
        {
            gameController.map.ClearSelectionBoxes();
            if (HasBuilding())
            {
                if (GetBuilding().GetComponent<KaraokeMachine>())
                {
                    string description = GetBuilding().GetComponent<KaraokeMachine>().GetDescription();
                    gameController.PlayInfo(description);
                }
                else
                {
                    gameController.PlayInfo(GetBuilding().description);
                }
                gameController.DeselectCurrentUnit();
            }
            else if (HasUnit())
            {
                if (unit.GetComponent<Unit>())
                {
                    gameController.TryToClickUnit(unit.GetComponent<Unit>());
                }
            }
            else if (HasResource())
            {
                gameController.PlayInfo(resource.GetDescription());

            }
            else if (hasMusic)
            {
                gameController.PlayInfo("The shiny light stuff means music is nice and loud there, near the speaker.");
            }
        }
        if (gameController.currentMode == GameMode.skillMode)
        {
            if (selected)
            {
                gameController.currentlyCastingSkill.Execute(GetPosition());
            }
            else
            {
                gameController.map.ClearSelectionBoxes();
                gameController.DeselectCurrentUnit();
                // Cancelling a skill sets playerTurn after the playerTurn block has already run,
                // so this click does nothing more.
                gameController.currentMode = GameMode.playerTurn;
            }
        }
    }

    /// <summary>
    /// Type is checked in the order Unit, Resource, Building. An object matching none is ignored,
    /// and one carrying several of these components lands only in the first matching slot.
    /// </summary>
    public void PlaceThing(WorldObject newThing)
    {
        if (newThing.GetComponent<Unit>())
        {
            unit = newThing;
            return;
        }
        if (newThing.GetComponent<Resource>())
        {
            resource = newThing;
            return;
        }
        if (newThing.GetComponent<Building>())
        {
            building = newThing;
            return;
        }
    }

    public void ClearUnit()
    {
        unit = null;
    }

    public void ClearBuilding()
    {
        building = null;
    }

    public void ClearResource()
    {
        resource = null;
    }

    public bool HasUnit()
    {
        return unit != null;
    }

    public bool HasBuilding()
    {
        return building != null;
    }

    public bool HasResource()
    {
        return resource != null;
    }

    public bool HasChipsOrSoda()
    {
        if (!HasResource())
        {
            return false;
        }
        if (resource.GetComponent<Resource>().resourceType == Resource.ResourceType.chips || resource.GetComponent<Resource>().resourceType == Resource.ResourceType.soda)
        {
            return true;
        }
        return false;
    }

    public bool IsCompletelyEmpty()
    {
        return !HasUnit() && !HasBuilding() && !HasResource();
    }

    public WorldObject GetUnit()
    {
        return unit;
    }

    public WorldObject GetBuilding()
    {
        return building;
    }

    public WorldObject GetResource()
    {
        return resource;
    }

    /// <summary>
    /// Move targeting uses the main selection box, reset to white each time, and passes red on to
    /// its blink component. Skill targeting uses the building box instead. OnMouseDown treats
    /// selected the same whichever method set it.
    /// </summary>
    public void Select(bool on, bool red = false)
    {
        selectionBoxGraphic.GetComponent<SpriteRenderer>().color = Color.white;
        selectionBoxGraphic.SetActive(on);
        selectionBoxGraphic.GetComponent<BlinkRepeatedly>().red = red;
        selected = on;
    }

    /// <summary>
    /// Only the building box is toggled here, so a tile highlighted with Select must be turned off
    /// with Select to hide its main box.
    /// </summary>
    public void SelectForSkill(bool on)
    {
        selectionBoxGraphic_Building.SetActive(on);
        selected = on;
    }

    public void PlayHappyGlow()
    {
        happyGlow.gameObject.transform.DOPunchScale(new Vector3(1.5f, 1.5f, 1f), 1f, 5, 0.2f);
        // The pink glow fades in over 0.5 s, and GlowOut then fades the same colour to alpha 0
        // over another 0.5 s. The 1 s punch scale runs alongside both.
        Color c = new Color(1f, 191f / 255f, 234f / 255f, 1f);
        happyGlow.DOColor(c, 0.5f).OnComplete(GlowOut).SetEase(Ease.Linear);
    }
    public void GlowOut()
    {
        Color c = new Color(1f, 191f / 255f, 234f / 255f, 0f);
        happyGlow.DOColor(c, 0.5f);
    }

    public void SetTutorialHighlight(bool on)
    {
        tutorialHighlight.SetActive(on);
    }
}
