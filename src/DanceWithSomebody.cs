/*
 * A skill that grants its owner HappinessGained when HasAdjacentUnit holds. On cast it applies the
 * gain at the owner's position, shows "Dance Dance Dance" there, and plays the odette sound at 0.6
 * volume.
 */
using DG.Tweening;
using UnityEngine;

public class DanceWithSomebody : Skill
{

    public int HappinessGained;

    public override bool OtherConditionsMet(){
        return HasAdjacentUnit();
    }

    public override void SpecificSkillCode(Vector2 position = new Vector2()){
        gameController.GainHappiness(HappinessGained, owner.GetPosition(), false);
        
        gameController.ui.PlayTextEvent("Dance Dance Dance", owner.GetPosition());
        SoundManager sm = gameController.soundManager;
        sm.PlaySound(sm.odette, 0.6f, false);
    }

    public override void PlayOtherCondition_FailMessage(){
        gameController.ui.PlayMessage("You gotta be next to EXACTLY ONE unit to cast that one, Bub!");
    }
}
