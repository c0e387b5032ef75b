/*
 * Declares shared enums that name the game's turn and input modes, its songs and its item kinds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum GameMode { playerTurn, worldTurn, skillMode, pauseMode, moveMode, dialogueMode }
public enum SongType { RockinRhubharhb, MagicNNice, AllNightWormBoy, GhoulishAppearance, CoolSong }
/// <summary>
/// A dying unit passes its first passive skill's item type to SpawnItem to drop that item.
/// </summary>
public enum ItemType 
{ 
    sunglasses, 
    sneakers, 
    shirt, 
    dip 
}
