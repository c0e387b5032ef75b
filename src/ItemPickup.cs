/*
 * Pairs a pickup with the item object it grants and that item's type.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public GameObject myItem;
    public ItemType itemType;
}
