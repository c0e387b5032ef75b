/*
 * Each call turns the image 11 degrees about the z axis.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ClockRotate : MonoBehaviour
{
    public void RotateClock()
    {
        GetComponent<Image>().transform.Rotate(new Vector3(0, 0, 11));
    }
}
