/*
 * A skill that drops a pizza world object on a free tile next to its owner and shows a pizza shout
 * over the owner. Targets and the availability check use the same filter, so the skill is usable
 * exactly when at least one target exists.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpawnPizza : Skill
{
	public override List<Vector2> GetListOfTargets()
	{
		// OtherConditionsMet repeats this exact call with the same false and true flags, so the
		// two must change together.
		return gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
	}

	public override bool OtherConditionsMet()
	{
		List<Vector2> places = gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
		return places.Count > 0;
	}

	public override void SpecificSkillCode(Vector2 pos)
	{
		gameController.SpawnWorldObject("pizza", pos);
		SayStuff();
	}

	public void SayStuff()
	{
		gameController.ui.PlayTextEvent("It's PIZZATIME! Wooooooo!", owner.GetPosition());
	}

	public override void PlayOtherCondition_FailMessage()
	{
		gameController.ui.PlayMessage("Nowhere to drop the delicious Peetz!");
	}
}
