/*
 * Returns the happiness color for every resource type, whether it is matched or not.
 */
using UnityEngine;

public class GamePalette : MonoBehaviour
{
    public Color happiness;

    public Color GetColorForResourceType(Resource.ResourceType t) {
        switch (t) {
            case Resource.ResourceType.happiness:
                return happiness;
        }

        return happiness;
    }
}
