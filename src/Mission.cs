/*
 * Inspector-set data for one mission: spawn settings, starting units, buildings and items, allowed
 * guests, tile sprites, star thresholds and opening dialogue. It holds no logic.
 */
using UnityEngine;
using DG.Tweening;

public class Mission : MonoBehaviour
{
    public string properName;
    public string horseyOvermapQuote;
    public int spawnRate;
    public bool resourcesSpawn;
    public int initialTrees;
    public GameObject[] startingUnits;
    public GameObject[] startingBuildings;
    public GameObject pawnPrefab;
    public int startingItems;
    public GameObject[] allowedGuests;
    public float missionLengthBonus;
    public Sprite altTile;
    public Sprite altTile2;

    public int twoStar;
    public int threeStar;
    /// <summary>
    /// OvermapController.FindAllNodes overwrites this with the node's child index.
    /// </summary>
    public int number;

    public int spawnPawnRate;
    public bool disableKaraoke;
    public bool disableFridge;
    public bool disableSnacks;

    public string[] openingDialogues;
    public Vector2[] highlights;
    public int startingChips;
}
