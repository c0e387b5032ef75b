/*
 * A skill that rewards every other unit standing on the owner's row, skipping tiles that hold a
 * karaoke machine. It is available only when such a unit exists. Its effect pauses the game, runs
 * a DOTween sequence that sweeps the row tile by tile, and unpauses when the sweep ends.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TellAJoke : Skill
{
	public int pointsPerGuyOnRow = 0;

	public override bool OtherConditionsMet()
	{
		int counter = 0;
		for (int i = 0; i < Map.gridSize; i++)
        {
			// The row runs x from 0 to Map.gridSize - 1 at the owner's y. The owner's own tile and
			// karaoke tiles do not count.
			Vector2 pointer = new Vector2(i, owner.GetPosition().y);
			if (gameController.map.GetTile(pointer).HasUnit() && gameController.map.GetTile(pointer).GetUnit() != owner && !gameController.map.GetTile(pointer).HasKaraokeMachine())
            {
				counter++;
			}
		}
		return counter > 0;
	}

	public override void PlayOtherCondition_FailMessage()
	{
		gameController.PlayInfo("Hmm. No one's on my row right now. So I shouldn't waste this great joke.");
	}

	public override void SpecificSkillCode(Vector2 position = default(Vector2))
	{
		//just a long sequence of callbacks
		//pause the game once we start the gag.
		gameController.Pause();
		Sequence seq = DOTween.Sequence();
		SayStuff();
		for (int i = 0; i < Map.gridSize; i++)
        {
			// pointer is declared inside the loop so that each appended lambda captures its own
			// tile rather than the last one.
			Vector2 pointer = new Vector2(i, owner.GetPosition().y);
			seq.AppendCallback(() => gameController.effectManager.PlaySpawnEffect(pointer));
			// Which units get happiness is decided now, while the sequence is built, not when each
			// callback later fires.
			if (gameController.map.GetTile(pointer).HasUnit() && gameController.map.GetTile(pointer).GetUnit() != owner && !gameController.map.GetTile(pointer).HasKaraokeMachine())
			{
				seq.AppendCallback(() => gameController.GainHappiness(pointsPerGuyOnRow, pointer, false));
			}
			// Each tile adds 0.2 s, so a grid size of 6 makes the sweep last about 1.2 s before
			// UnPause runs.
			seq.AppendInterval(0.2f);
		}
		seq.AppendCallback(() => gameController.UnPause());
	}

	public void SayStuff()
    {
		gameController.ui.PlayTextEvent("KNOCK KNOCK!", owner.GetPosition());
	}
}
