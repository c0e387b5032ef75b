/*
 * Slides four border pieces between a resting layout and a layout pushed outward. Start records
 * each piece's scene position as its "in" spot and derives an "out" spot half a unit further from
 * the centre. It then parks the pieces outside. AnimateIn and AnimateOut tween all four pieces
 * over animationSpeed seconds, and they rely on Start having run first.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class Borders : MonoBehaviour
{
    public float animationSpeed;

    /// <summary>
    /// Both arrays are indexed by side, in the order up, right, down, left, and each needs at least
    /// four slots before Start runs.
    /// </summary>
    public Vector3[] inPositions;
    public Vector3[] outPositions;

    // Keep order [UP, RIGHT, DOWN, LEFT]
    public GameObject up;
    public GameObject right;
    public GameObject down;
    public GameObject left;
    

    private void Start()
    {
        // set inPositions from the starting locations of the borders
        inPositions[0] = up.transform.position;
        inPositions[1] = right.transform.position;
        inPositions[2] = down.transform.position;
        inPositions[3] = left.transform.position;

        // Use this to set up the outposition
        outPositions[0] = inPositions[0] + new Vector3(0, 0.5f);
        outPositions[1] = inPositions[1] + new Vector3(0.5f, 0);
        outPositions[2] = inPositions[2] + new Vector3(0, -0.5f);
        outPositions[3] = inPositions[3] + new Vector3(-0.5f, 0);

        // Move all of the positions to the out spot
        up.transform.position = outPositions[0];
        right.transform.position = outPositions[1];
        down.transform.position = outPositions[2];
        left.transform.position = outPositions[3];

    }

    public void AnimateIn()
    {
        up.transform.DOMove(inPositions[0], animationSpeed);
        right.transform.DOMove(inPositions[1], animationSpeed);
        down.transform.DOMove(inPositions[2], animationSpeed);
        left.transform.DOMove(inPositions[3], animationSpeed);
    }

    public void AnimateOut()
    {
        up.transform.DOMove(outPositions[0], animationSpeed);
        right.transform.DOMove(outPositions[1], animationSpeed);
        down.transform.DOMove(outPositions[2], animationSpeed);
        left.transform.DOMove(outPositions[3], animationSpeed);
    }
}
