/*
 * Holds a reference to a text label for a timer display and has no behaviour of its own.
 */
using TMPro;
using UnityEngine;

public class TimerUI : MonoBehaviour
{
    public TextMeshProUGUI myText;
}
