/*
 * Spawns floating feedback effects. Resource and item icons are instantiated at the screen point
 * of a world position under container and initialised through FloatingEffect.Init. The spawn
 * effect is instead placed at the world position under this object. Prefabs are chosen by switch,
 * with fallback prefabs for unmapped types.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EffectManager : MonoBehaviour
{
    public GameObject floatingChips;
    public GameObject floatingSoda;
    public GameObject floatingHappiness;  
    public GameObject floatingDip;
    public GameObject floatingSunglasses;
    public GameObject floatingShoes;
    public GameObject floatingShirt;
    public GameObject floatingSocks;
    public Camera c;
    public Transform container;
    public GameObject spawnEffect;

    public void PlayResourceEffect(Vector2 pos, Resource.ResourceType t, int quantity = 1, bool crit = false)
    {
        GameObject prefab = GetPrefabForType(t);
        AnimateIt(prefab, pos, quantity, t, crit);
    }

    public void AnimateIt(GameObject prefab, Vector2 pos, int quantity = 1, Resource.ResourceType t = Resource.ResourceType.item, bool crit = false)
    {
        // Converts World position to Screen position
        Vector2 screenPos = c.WorldToScreenPoint(pos);

        // screenPos comes from camera c projecting the world position into pixel coordinates.
        GameObject effect = Instantiate(prefab, screenPos, Quaternion.identity, container);
        effect.GetComponent<FloatingEffect>().Init(quantity, t);
        // Critical effects are drawn at 1.5 times size; otherwise scale is set to exactly 1.
        if (crit)
        {
            effect.transform.localScale = new Vector2(1.5f, 1.5f);
        }
        else
        {
            effect.transform.localScale = new Vector2(1f, 1f);
        }
    }

    public GameObject GetPrefabForType(Resource.ResourceType t)
    {
        switch (t)
        {
            case Resource.ResourceType.chips:
                return floatingChips;
            case Resource.ResourceType.soda:
                return floatingSoda;
            case Resource.ResourceType.happiness:
                return floatingHappiness;
            // Any other type, including item, falls back to the happiness prefab.
            default:
                return floatingHappiness;
        }
    }

    public void PlayFloatingItem(Vector2 pos, ItemType t)
    {
        GameObject prefab = GetPrefabForItem(t);
        // Uses AnimateIt's defaults, so items always get quantity 1 and type item.
        AnimateIt(prefab, pos);
    }

    public GameObject GetPrefabForItem(ItemType s)
    {
        switch (s)
        {
            case ItemType.sunglasses:
                return floatingSunglasses;
            case ItemType.sneakers:
                return floatingShoes;
            case ItemType.shirt:
                return floatingShirt;
            case ItemType.dip:
                return floatingDip;
            default:
                break;
        }
        // Unmapped items log an error and still show the dip prefab, so the caller never gets
        // null.
        Debug.LogError("Couldn't find right item prefab for floating effect: " + s);
        return floatingDip;
    }

    public void PlaySpawnEffect(Vector2 pos)
    {
        Instantiate(spawnEffect, pos, Quaternion.identity, gameObject.transform); // transform is the container!
    }
}
