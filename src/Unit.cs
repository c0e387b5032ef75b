/*
 * A board piece the player can move and use skills with. Movement and positioning go through its
 * ChessPiece, while the unit owns its active skills, its pip display and a passive item array
 * whose slot 0 holds the item it carries. InitializeSkills must run before Tick, because Tick
 * walks the skills list and refreshes the pip manager that InitializeSkills creates. Each Tick
 * advances the skills, pays out happiness from held items and then lets the chess piece tick.
 * Checking a tile collects whatever lies there and swaps any item the unit already holds back onto
 * the board.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Unit : WorldObject
{
    public ChessPiece myChessPiece;
    /// <summary>
    /// InitializeSkills builds skills from these prefabs in the same order, so index i in one
    /// matches index i in the other.
    /// </summary>
    public GameObject[] skillPrefabs;
    public List<Skill> skills;
    /// <summary>
    /// Entries may be null, and Tick and HasPassive skip those. Slot 0 is the slot GainItem
    /// replaces and PickUpThing swaps.
    /// </summary>
    public PassiveSkill[] passiveSkills;   
    public string descriptionForInfoPanel;
    public itemDisplay myItemDisplay;
    public GameObject itemDisplayPrefab;
    public SkillPipManager pipManager;
    public GameObject skillPipManagerPrefab;
    public bool pipsDisabled;
    public bool onlyOneSpawnAllowed;

    /// <summary>
    /// Adds each offset from the chess piece to the current position and keeps the squares the
    /// piece accepts. For example, a unit at (2, 3) checks (3, 3) for the offset (1, 0).
    /// </summary>
    public List<Vector2> GetMovementPositions()
    {
        var returnValue = new List<Vector2>();
        var allMoves = myChessPiece.GetAllMoves();
        foreach(var dir in allMoves)
        {
            //allMoves is liek [0,0]-- [1,0]-- etc. where we wanna check validity of thsoe +currentposition
            Vector2 posToCheck = dir + this.GetPosition();
            if (myChessPiece.CanMoveTo(posToCheck))
            {
                returnValue.Add(posToCheck);
            }
        }
        return returnValue;
    }
    public override void SetPosition(Vector2 newPos, bool animated = true)
    {
        // Truncates toward zero first, so (2.9, 3.1) lands on (2, 3) and a piece never sits
        // between tiles.
        newPos = Utils.Vector2Int(newPos);
        myChessPiece.SetPosition(newPos, animated);
    }
    public override void AnimateToPosition(Vector2 newPos)
    {
        myChessPiece.AnimateToPosition(newPos);
    }
    /// <summary>
    /// When the tile holds an item pickup and this unit already carries an item, the carried item's
    /// type is read before Collect runs. An item of that type is then spawned on the same tile, so
    /// the two items are swapped. Any other resource is simply collected. passiveSkills needs at
    /// least one slot.
    /// </summary>
    public void PickUpThing()
    {
        bool needToSpawnItem = false;
        ItemType newItemType = ItemType.dip;
        if(GetMyTile().HasResource())
        {
            if (GetMyTile().GetResource().GetComponent<ItemPickup>() && passiveSkills[0] != null)
            {
                newItemType = passiveSkills[0].associatedItemType;
                string newItem = GetMyTile().GetResource().GetComponent<ItemPickup>().myItem.GetComponent<PassiveSkill>().properName;
                gameController.PlayInfo("Swapping a " + newItem + " for a " + passiveSkills[0].properName + ".");
                needToSpawnItem = true;
            }
            GetMyTile().GetResource().GetComponent<Resource>().Collect(this);
            if (needToSpawnItem)
            {
                gameController.SpawnItem(newItemType, GetPosition());
            }
        }
    }
    public override void CheckTile()
    {
        // Collection runs before the chess piece checks the tile.
        PickUpThing();
        myChessPiece.CheckTile();
    }
    /// <summary>
    /// Skills tick before the pip manager is re-initialised from the unit, and the chess piece
    /// ticks last.
    /// </summary>
    public override void Tick()
    {
        foreach(var skill in skills)
        {
            skill.Tick();
        }
        if (!pipsDisabled)
        {
            pipManager.Init(this);
        }
        
        foreach(var skill in passiveSkills)
        {
            if (skill == null)
                continue;
            switch (skill.skillType)
            {
                case PassiveSkill.SkillType.coolSunglasses:
                    //if they are on the border, +1 happiness per turn
                    var stacks = 1;
                    var pos = GetPosition();
                    // Edges are rows and columns 0 and 5: a unit at (0, 3) or (4, 5) scores, while
                    // one at (2, 2) does not.
                    if (pos.x == 0 || pos.y == 0 || pos.x == 5 || pos.y == 5)
                        gameController.GainHappiness(stacks, GetPosition(), crit: false);
                    break;
                case PassiveSkill.SkillType.coolShirt:
                    //+1 happiness per turn
                    var shirtStacks = 1;
                    gameController.GainHappiness(shirtStacks, GetPosition(), crit: false);
                    break;
                case PassiveSkill.SkillType.coolRunningShoes:
                    break;
                case PassiveSkill.SkillType.coolSocks:
                    break;
                default:
                    break;
            }
        }
        myChessPiece.Tick();
    }
    /// <summary>
    /// Only slot 0 is replaced. The new component comes from a fresh instance of the given object,
    /// and the passive card is refreshed to show it.
    /// </summary>
    public void GainItem(GameObject i)
    {
        if(passiveSkills[0] != null)
        {
            Destroy(passiveSkills[0]);
        }
        passiveSkills[0] = Instantiate(i).GetComponent<PassiveSkill>();
        gameController.ui.ShowPassiveSkills(this);
        StartItemSpriteAnimation(i);
    }
    public void StartItemSpriteAnimation(GameObject i)
    {
        // The display is hidden first, so a type with no case here, such as socks, ends up showing
        // nothing.
        myItemDisplay.HideDisplay();
        switch (i.GetComponent<PassiveSkill>().skillType)
        {
            case PassiveSkill.SkillType.looksCoolEatingChips:
                myItemDisplay.InitDip();
                break;
            case PassiveSkill.SkillType.coolSunglasses:
                myItemDisplay.InitShades();
                break;
            case PassiveSkill.SkillType.coolShirt:
                myItemDisplay.InitShirt();
                break;
            case PassiveSkill.SkillType.coolRunningShoes:
                myItemDisplay.InitShoes();
                break;
            case PassiveSkill.SkillType.coolSocks:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each skill prefab is spawned as a child and initialized with this unit. The chess piece and
    /// the item display follow, and then, unless pips are disabled, the pip manager comes last so
    /// its Init sees the finished unit.
    /// </summary>
    public void InitializeSkills()
    {
        skills = new List<Skill>();
        foreach(var s in skillPrefabs)
        {
            var newS = Instantiate(s, transform);
            skills.Add(newS.GetComponent<Skill>());
            newS.GetComponent<Skill>().InitializeSkill(this);
        }
        myChessPiece.Init();
        InitItemDisplay();
        if (!pipsDisabled)
        {
            pipManager = Instantiate(skillPipManagerPrefab, transform).GetComponent<SkillPipManager>();
            pipManager.Init(this);
        }
    }
    public void InitItemDisplay()
    {
        var newItemDisplay = Instantiate(itemDisplayPrefab, transform);
        myItemDisplay = newItemDisplay.GetComponent<itemDisplay>();
    }
    public bool InMusic()
    {
        return GetMyTile().hasMusic;
    }
    /// <summary>
    /// Null slots are skipped, and the method returns true at the first matching slot.
    /// </summary>
    public bool HasPassive(PassiveSkill.SkillType s)
    {
        foreach(var p in passiveSkills)
        {
            if(p == null)
            {
                continue;
            }
            if(p.skillType == s)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Each skill loses up to amount, stopping at zero: cooldown 3 with amount 2 ends at 1, and
    /// cooldown 1 with amount 3 ends at 0. If this unit is the selected one, its cards are rebuilt
    /// to show the new values.
    /// </summary>
    public void ChargeAllCooldowns(int amount = 1)
    {        
        foreach(var s in skills)
        {
            for(int i = 0; i < amount; i++)
            {
                s.cooldown--;
                if (s.cooldown < 1)
                {
                    s.cooldown = 0;                    
                    break;
                }
            }
        }
        if(gameController.currentlySelectedUnit == this)
        {
            gameController.ui.ShowUnitSkills(this);
        }

    }
           
    
    
}
