using UnityEngine;

/// <summary>
/// Global tuning values, reached through the static stats field.
/// </summary>
public class GAMEDATA : MonoBehaviour
{
    
    // items

    public int HAPPINESS_CHIPS;
    public int HAPPINESS_CHIPS_SMALL;
    public int HAPPINESS_SODA;
    public int COOLDOWN_SODA;
    public int SPAWN_PAWN_COOLDOWN;
    public int SHIRT_HAPPY_PENALTY;
    public int DIP_HAPPY_BONUS;

    public static GAMEDATA stats;

    void Awake() {
        // When an instance already exists, this new one is destroyed and stats keeps the first.
        if (stats != null) {  // if the first one is false..
            Destroy(this); // destroy what we have to avoid having too many copies after going back to the main menu
        } else {
            stats = this;  // a variable that means you're the first one and you're good. The others will see that and self-destruct'
        }
        
        DontDestroyOnLoad(this);  // makes this game object be the same from one scene to another
    }
}
