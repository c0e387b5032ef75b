/*
 * Schedules destruction of its own GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float delay;

    private void Start()
    {
        if (gameObject != null)
        {
            Destroy(gameObject, delay);
        }
    }
}
