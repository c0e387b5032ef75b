/*
 * Creates world objects from prefabs, by name or by item type, and registers each one in the
 * GameController's allWorldObjects list. Init must run before a random guest is requested, because
 * it fills the pool the random pick draws from with the mission's allowed guests. A lookup that
 * finds nothing logs and falls back to a default prefab, except InstantitateItemObjectFromType,
 * which returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitFactory : MonoBehaviour
{
    public GameController gameController;
    public List<GameObject> chessPiecePrefabs;
    public List<GameObject> resourcePrefabs;
    public List<GameObject> buildingPrefabs;
    public List<GameObject> passiveSkillPrefabs;
    public List<GameObject> invitableChessPieces;
    public GameObject pawnPrefab;
    /// <summary>
    /// Copies the mission's guests into a new list instead of sharing the mission's own list.
    /// </summary>
    public void Init()
    {
        invitableChessPieces = new List<GameObject>();
        foreach(var p in gameController.mission.allowedGuests)
        {
            invitableChessPieces.Add(p);
        }
    }
    public GameObject CreateWorldObject(string name)
    {
        var prefab = findPrefabForString(name);
        return FinishCreating(prefab);
    }
    public GameObject CreateItem(ItemType i)
    {
        var prefab = FindItemPrefab(i);
        return FinishCreating(prefab);
    }
    /// <summary>
    /// Renaming removes the "(Clone)" suffix Unity adds, which getUnusedRandomChessPiece relies on
    /// to match instances to guests. Every prefab passed here needs a WorldObject component.
    /// </summary>
    public GameObject FinishCreating(GameObject prefab)
    {
        GameObject newUnit = Instantiate(prefab);
        newUnit.name = prefab.name;
        newUnit.GetComponent<WorldObject>().gameController = gameController;
        AddToCollection(newUnit.GetComponent<WorldObject>());
        return newUnit;
    }
    void AddToCollection(WorldObject newUnit)
    {
        gameController.allWorldObjects.Add(newUnit);
    }
    /// <summary>
    /// Two keywords are checked first. After that the first name match wins, searching chess
    /// pieces, then buildings, then resources. A miss logs an error and returns the first chess
    /// piece prefab.
    /// </summary>
    GameObject findPrefabForString(string str)
    {
        if(str == "randomchesspiece")
        {
            return getUnusedRandomChessPiece();
        }
        if (str == "pawn")
        {
            // This pawn comes from the mission, unlike the random pick's fallback, which uses the
            // factory's own pawnPrefab.
            return gameController.mission.pawnPrefab;
        }
        foreach (var b in chessPiecePrefabs)
        {
            if (b.name == str)
            {
                return b;
            }
        }
        foreach (var b in buildingPrefabs)
        {
            if (b.name == str)
            {
                return b;
            }
        }
        foreach (var r in resourcePrefabs)
        {
            if (r.name == str)
            {
                return r;
            }
        }
        Debug.LogError("Didn't find prefab for string: " + str);
        return chessPiecePrefabs[0];
    }
    /// <summary>
    /// A guest counts as used when any world object has the same name; FinishCreating gives each
    /// instance its prefab's name for this to match.
    /// </summary>
    public GameObject getUnusedRandomChessPiece()
    {
        List<GameObject> unused = new List<GameObject>();
        // Checks each guest against every world object. With guests A, B and C and an A already
        // present, the pick is between B and C; with all three present, the pawn is returned.
        for (int i = invitableChessPieces.Count - 1; i > -1; i--)
        {
            bool okayToAdd = true;
            foreach (var unit in gameController.allWorldObjects)
            {
                if (invitableChessPieces[i].name == unit.name)
                    okayToAdd = false;
            }

            if (okayToAdd)
                unused.Add(invitableChessPieces[i]);
        }
        if (unused.Count > 0)
            return unused[Random.Range(0, unused.Count)];
        else
            return pawnPrefab;
    }
    /// <summary>
    /// Every entry must carry an ItemPickup. The first matching type wins; otherwise the first
    /// resource prefab is returned after a log.
    /// </summary>
    public GameObject FindItemPrefab(ItemType i)
    {
        foreach(var p in passiveSkillPrefabs)
        {
            ItemPickup pick = p.GetComponent<ItemPickup>();
            if(pick.itemType == i)
            {
                return p;
            }
        }
        Debug.Log("Did not find item: " + i);
        return resourcePrefabs[0];
    }
    /// <summary>
    /// Matches on the PassiveSkill type and returns a live instance rather than a prefab, or null
    /// when nothing matches.
    /// </summary>
    public GameObject InstantitateItemObjectFromType(PassiveSkill.SkillType t)
    {
        foreach(var p in passiveSkillPrefabs)
        {
            var passive = p.GetComponent<PassiveSkill>();
            if(passive.skillType == t)
            {
                return Instantiate(p);
            }
        }
        Debug.LogError("Can't find item type " + t);
        return null;
    }
}
