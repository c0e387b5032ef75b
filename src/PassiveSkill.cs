/*
 * Data component holding a passive skill's SkillType, linked item type, display name, text and
 * sprite.
 */
using UnityEngine;

public class PassiveSkill : MonoBehaviour
{
    public ItemType associatedItemType;
    public SkillType skillType;
    public string properName;
    public string description;
    public Sprite mySprite;

    public enum SkillType
    {
        looksCoolEatingChips,
        coolSunglasses,
        coolShirt,
        coolRunningShoes,
        coolSocks
    }
}
