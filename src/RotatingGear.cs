/*
 * Spins its object endlessly, tweening its local z rotation to 180 degrees every second on an
 * infinite loop.
 */
using UnityEngine;
using DG.Tweening;

public class RotatingGear : MonoBehaviour
{
    void Start()
    {
        transform.DOLocalRotate(new Vector3(0, 0, 180), 1, RotateMode.Fast).SetLoops(-1);
    }
}
