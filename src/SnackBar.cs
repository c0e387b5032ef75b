using System.Collections.Generic;
using UnityEngine;

public class SnackBar : Building
{
    /// <summary>
    /// Spawns chips on a random completely empty tile in column 0, rows 0 to 5; with no free tile
    /// nothing is spawned.
    /// </summary>
    public override void BuildingActions()
    {
        int x = 0;

        GameController gameController = FindObjectOfType<GameController>();

        List<Vector2> freeTiles = new List<Vector2>();
        for (int i = 0; i < Map.gridSize; i++)
        {
            Vector2 tilePosition = new Vector2(x, i);
            if (gameController.map.GetTile(tilePosition).IsCompletelyEmpty() == true)
            {
                freeTiles.Add(tilePosition);
            }
        }

        if (freeTiles.Count == 0) { return; }
        gameController.SpawnWorldObject("chips", freeTiles[Random.Range(0, freeTiles.Count)]);
    }
}
