using System.Collections.Generic;
using UnityEngine;

public class Fridge : Building
{
    public override void BuildingActions()
    {
        // First do soda
        int x = 5;

        GameController gameController = FindObjectOfType<GameController>();

        List<Vector2> validTiles = new List<Vector2>();

        // Scans rows 0–5 of column x = 5.
        for (int j = 0; j < Map.gridSize; j++)
        {
            Vector2 p = new Vector2(x, j);
            Tile t = gameController.map.GetTile(p);
            if (t.IsCompletelyEmpty())
            {
                validTiles.Add(p);
            }
        }

        // Picks uniformly among the empty tiles; with none empty, no soda is spawned.
        if (validTiles.Count == 0) { return; }
        Vector2 position = validTiles[Random.Range(0, validTiles.Count)];
        gameController.SpawnWorldObject("soda", position);
    }
}
