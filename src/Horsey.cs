/*
 * Places this piece by animating through its Unit component or, when not animated, by snapping its
 * transform.
 */
using UnityEngine;

public class Horsey : ChessPiece
{
    public override void SetPosition(Vector2 newPos, bool animated =true) {
        if (animated) {
            gameObject.GetComponent<Unit>().AnimateToPosition(newPos);
        } else {
            transform.position = newPos;
        }
    }
}
