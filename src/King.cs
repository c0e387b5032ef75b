/*
 * Chess piece type adding no behavior of its own to ChessPiece.
 */
using UnityEngine;

public class King : ChessPiece
{
    
}
