/*
 * Holds a single public float, cooldownRandomizeRange, with no logic of its own.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public float cooldownRandomizeRange;
}
