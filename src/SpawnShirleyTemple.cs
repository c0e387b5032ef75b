/*
 * A skill that drops a Shirley Temple world object on a free tile next to its owner and shows a
 * shout over the owner. Targets and the availability check use the same filter, so the skill is
 * usable exactly when a target exists.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpawnShirleyTemple : Skill
{
	public override List<Vector2> GetListOfTargets()
	{
		// OtherConditionsMet repeats this exact call with the same flags, so the two must change
		// together.
		return gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
	}

	public override bool OtherConditionsMet()
	{
		List<Vector2> places = gameController.map.FilterOutOccupiedPositions(DirectionTool.GetAdjacentPositions(owner.GetPosition(), false), true);
		return places.Count > 0;
	}

	public override void SpecificSkillCode(Vector2 pos)
	{
		gameController.SpawnWorldObject("shirleytemple", pos);
		SayStuff();
	}

	public void SayStuff()
	{
		gameController.ui.PlayTextEvent("SHIRLEYED", owner.GetPosition());
	}

	public override void PlayOtherCondition_FailMessage()
	{
		gameController.ui.PlayMessage("Nowhere to drop the delicious Shirley Temple!");
	}
}
