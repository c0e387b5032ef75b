/*
 * Fills an info card from a Unit. The unit's name and description are always shown, plus the first
 * passive skill's name, description and icon when slot 0 is filled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PassiveAbilityCard : MonoBehaviour
{
    public TextMeshProUGUI unitName;
    public TextMeshProUGUI ability1Name;
    public TextMeshProUGUI ability1Description;
    public Image myItemIcon;
    public TextMeshProUGUI unitDescription;

    public void Initialize(Unit u)
    {
        unitName.text = u.properName;
        unitDescription.text = u.descriptionForInfoPanel;

        // An empty slot 0 blanks the texts and hides the icon, so nothing from a previously shown
        // unit remains. passiveSkills needs at least one entry.
        if (u.passiveSkills[0] == null) {
            ability1Description.text = string.Empty;
            ability1Name.text = string.Empty;
            myItemIcon.gameObject.SetActive(false);
        } else {
            ability1Description.text = u.passiveSkills[0].description;
            ability1Name.text = u.passiveSkills[0].properName;
            myItemIcon.sprite = u.passiveSkills[0].mySprite;
            myItemIcon.gameObject.SetActive(true);
        }
    }
}
