/*
 * Shows one pip per skill of a unit, each with a light that is on while that skill's cooldown is
 * ready. Init must run before UpdateCooldowns and fixes the skill count. Both arrays must hold at
 * least as many entries as the unit has skills.
 */
using UnityEngine;

public class SkillPipManager : MonoBehaviour
{
    public GameObject[] pips;
    public GameObject[] lights;
    public Unit myUnit;
    int skills;

    public void Init(Unit u)
    {
        myUnit = u;
        skills = myUnit.skills.Count;

        foreach(GameObject go in pips)
        {
            go.SetActive(false);
        }

        for (int i = 0; i < skills; i++)
        {
            pips[i].SetActive(true);
        }

        UpdateCooldowns();
    }

    public void UpdateCooldowns()
    {
        for (int i = 0; i < skills; i++)
        {
            lights[i].SetActive(myUnit.skills[i].CooldownIsReady());
        }
    }
}
