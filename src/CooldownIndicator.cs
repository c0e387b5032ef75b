/*
 * Stores a world object and the scene's camera when initialised; its per-frame update does
 * nothing.
 */
using DG.Tweening;
using UnityEngine;

public class CooldownIndicator : MonoBehaviour
{
    public Camera cam;

    public WorldObject myObject;

    public void Init(WorldObject newObject) {
        myObject = newObject;
        cam = FindObjectOfType<Camera>();
    }

    public void Update()
    {
    }
}
