using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Four-way directions, listed clockwise from up.
/// </summary>
public enum Direction { up, right, down, left }
/// <summary>
/// Eight-way directions, clockwise from up, with none for no direction.
/// </summary>
public enum DirectionEight { up, upRight, right, rightDown, down, leftDown, left, leftUp, none }
