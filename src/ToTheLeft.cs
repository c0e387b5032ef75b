/*
 * A skill that tries to move every chess piece one tile to the left while the game is paused, then
 * shows a text event over the owner.
 */
using UnityEngine;

public class ToTheLeft : Skill
{
	public override void SpecificSkillCode(Vector2 position = default(Vector2))
	{
		gameController.Pause();
		// Columns are visited from x=0 upward, so a piece in column 0 moves first and can free the
		// tile that a piece from column 1 then moves into. A piece moves only when its CanMoveTo
		// accepts the target.
		for (int i = 0; i < Map.gridSize; i++)
		{
			foreach (WorldObject obj in gameController.allWorldObjects)
			{
				if (obj.GetComponent<ChessPiece>())
				{
					if (obj.GetPosition().x == i)
					{
						Vector2 targetTile = DirectionTool.TranslateByVector(obj.GetComponent<Unit>().GetPosition(), new Vector2(-1, 0));
						if (obj.GetComponent<ChessPiece>().CanMoveTo(targetTile))
						{
							gameController.MoveWorldObjectToPosition(obj, targetTile, true);
						}
					}
				}
			}
		}
		gameController.UnPause();
		gameController.ui.PlayTextEvent("Dance to the LEFT!", owner.GetComponent<Unit>().GetPosition());
	}
}
