/*
 * Builds and owns the gridSize-by-gridSize grid of Tile objects and answers position queries on it
 * for the rest of the game. Initialize must run before any other instance method, since every
 * lookup goes through newGrid indexed [x, y]. The list filters walk the caller's list backwards,
 * remove entries in place and return that same list, so the input comes back modified. The spawn
 * helpers build on each other: GetAllUnoccupiedTiles feeds GetPossibleStartingUnitPositions, which
 * feeds GetListOfYZeroEmptySpots, and the random pickers index into those lists.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Map : MonoBehaviour
{
    [HideInInspector]
    public Tile[,] newGrid;
    public GameObject tilePrefab;
    /// <summary>
    /// Static, so OutOfBounds can be called without a Map instance. Several methods below test the
    /// literal 5 as the far edge, which equals gridSize - 1 only at the default of 6.
    /// </summary>
    public static int gridSize = 6;

    public void Initialize(Sprite alt1 = null, Sprite alt2 = null)
    {
        newGrid = new Tile[gridSize, gridSize];
        // switchback flips after each tile and again at each row end, giving a checkerboard. With
        // 6 columns, row 0 ends dark and the extra flip makes row 1 start dark, so (0,0) is light
        // while (1,0) and (0,1) are dark.
        bool switchback = false;

        for(int y = 0; y < gridSize; y++)  {
            for(int x = 0; x < gridSize; x++) {
                Vector2 position = new Vector2(x, y);
                GameObject thisTileObject = Instantiate(tilePrefab, transform);
                Tile thisTile = thisTileObject.GetComponent<Tile>();
                thisTile.SetPosition(position, false);
                newGrid[x,y] = thisTile;
                
                // alt1 goes on every tile first; dark tiles then get darkSprite, or alt2 when one
                // is given, which overrides alt1.
                if(alt1 != null) {
                    thisTile.mySprite.GetComponent<SpriteRenderer>().sprite = alt1;
                }

                if(switchback) {
                    thisTile.mySprite.GetComponent<SpriteRenderer>().sprite = thisTile.darkSprite;
                    thisTile.dark = true;
                    if(alt2 != null) {thisTile.mySprite.GetComponent<SpriteRenderer>().sprite = alt2;}
                }

                switchback = !switchback;
            }

            switchback = !switchback;
        }
    }

    public Tile GetTile(Vector2 pos)
    {
        // The float coordinates are cast to int with no bounds check, so the position must lie
        // inside the grid. Pair this with OutOfBounds wherever that is not already known.
        return newGrid[(int)pos.x, (int)pos.y];
    }

    public static bool OutOfBounds(Vector2 pos)
    {
        // The valid range is 0 to gridSize - 1 on each axis. At size 6, (5,5) is inside, while
        // (6,0) and (-1,2) are outside.
        if(pos.x < 0 || pos.y < 0 || pos.x >= gridSize || pos.y >= gridSize) {
            return true;
        } else {
            return false;
        }
    }

    public void ClearSelectionBoxes()
    {
        foreach (Tile tile in newGrid)
        {
            tile.Select(false, false);
            tile.SelectForSkill(false);
        }
    }

    public void MovePieceToPosition(WorldObject worldObject, Vector2 pos, bool animated = true)
    {
        // The old tile is cleared before the position changes, since GetPosition still returns the
        // old spot here. A new object stands on no tile yet, so only a slot holding this object is
        // cleared.
        if(worldObject.GetComponent<Building>() && GetTile (worldObject.GetPosition()).GetBuilding() == worldObject)
        {
            GetTile (worldObject.GetPosition()).ClearBuilding();
        }

        if(worldObject.GetComponent<Unit>() && GetTile (worldObject.GetPosition()).GetUnit() == worldObject)
        {
            GetTile (worldObject.GetPosition()).ClearUnit();
        }

        if(worldObject.GetComponent<Resource>() && GetTile (worldObject.GetPosition()).GetResource() == worldObject)
        {
            GetTile (worldObject.GetPosition()).ClearResource();
        }

        // SetPosition runs only after the old tile is cleared, then PlaceThing records the object
        // on the destination tile. Selection highlights are dropped after every move.
        worldObject.SetPosition(pos, animated);
        GetTile(pos).PlaceThing(worldObject);
        ClearSelectionBoxes();
    }

    public List<Tile> GetAdjacentTiles(Vector2 v, bool withDiagonals = false)
    {
        // Out-of-range neighbours are removed before lookup, so GetTile never receives them.
        List<Vector2> adjacentVectors = FilterOutOutOfBounds(DirectionTool.GetAdjacentPositions(v, withDiagonals));
        List<Tile> adjacentTiles = new List<Tile>();

        foreach(Vector2 adjacentVector in adjacentVectors) {
            adjacentTiles.Add(GetTile(adjacentVector));
        }

        return adjacentTiles;
    }

    public List<Vector2> FilterOutOutOfBounds(List<Vector2> oldPositions)
    {
        // Walking backwards keeps the unvisited indices valid while RemoveAt shifts later items
        // down.
        for(int i = oldPositions.Count - 1; i > - 1; i--)
        {
            if(OutOfBounds(oldPositions[i])) {
                oldPositions.RemoveAt(i);
            }
        }

        return oldPositions;
    }

    public List<Tile> FilterOutOutOfBounds(List<Tile> oldPositions)
    {
        for (int i = oldPositions.Count - 1; i > -1; i--)
        {
            // This overload tests each tile's own stored position rather than a separate
            // coordinate.
            if (OutOfBounds(oldPositions[i].GetPosition()))
            {
                oldPositions.RemoveAt(i);
            }
        }

        return oldPositions;
    }

    public Vector2 KaraokeSpot()
    {
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1 and the spot is
        // (2,5) or (3,5).
        int random = Random.Range(0, 2);
        return new Vector2(2+random, 5);
    }

    public Vector2 SnackSpot()
    {
        // Yields -1 or 0, so the spot is (0,1) or (0,2).
        int random = Random.Range(-1, 1);
        return new Vector2(0, 2+random);
    }

    public Vector2 FridgeSpot()
    {
        // Yields -1 or 0, so the spot is (5,1) or (5,2).
        int random = Random.Range(-1, 1);
        return new Vector2(5, 2+random);
    }

    public List<Vector2> FilterOutUnoccupiedPositions(List<Vector2> oldPositions)
    {
        for(int i = oldPositions.Count - 1; i > -1; i--)
        {
            // GetTile is called unchecked, so every position passed in must be in bounds.
            Tile tempTile = GetTile(oldPositions[i]);
            if(!tempTile.HasUnit()) {
                oldPositions.RemoveAt(i);
            }
        }

        return oldPositions;
    }

    public List<Vector2> FilterOutOccupiedPositions(List<Vector2> oldPositions, bool alsoResources = false)
    {
        for (int i = oldPositions.Count - 1; i > -1; i--)
        {
            Tile tempTile = GetTile(oldPositions[i]);
            // A unit always excludes a tile; a resource excludes it only when alsoResources is
            // set. Buildings are not tested here.
            if (tempTile.HasUnit())
            {
                oldPositions.RemoveAt(i);
            } else if (alsoResources && tempTile.HasResource()) {
                oldPositions.RemoveAt(i);
            }
        }

        return oldPositions;
    }

    public List<Vector2> GetAllUnoccupiedTiles()
    {
        List<Vector2> tilesToReturn = new List<Vector2>();
        foreach (Tile tile in newGrid)
        {
            tilesToReturn.Add(tile.GetPosition());
        }

        for (int i = tilesToReturn.Count - 1; i > -1; i--)
        {
            // Only tiles reporting IsCompletelyEmpty survive.
            if (!GetTile(tilesToReturn[i]).IsCompletelyEmpty()) {
                tilesToReturn.RemoveAt(i);
            }
        }

        return tilesToReturn;
    }

    public List<Vector2> GetPossibleStartingUnitPositions(bool pawn = false)
    {
        List<Vector2> listOfPositions = GetAllUnoccupiedTiles();
        for (int i = listOfPositions.Count - 1; i > -1; i--)
        {
            Vector2 pos = listOfPositions[i];
            // Empty tiles with x from 1 to 4 and y below 5 are kept. For example (0,3), (5,1) and
            // (3,5) are removed, while (2,0) stays.
            if (pos.x != 0 && pos.x != 5 && pos.y < 5)
            {
                continue;
            }

            listOfPositions.RemoveAt(i); //both sides and the top
        }

        return listOfPositions;
    }

    public bool CanSpawnNewUnit()
    {
        // True when at least one start position lies on row 0.
        return GetListOfYZeroEmptySpots().Count > 0;
    }

    public Vector2 GetNewPieceSpawnPosition()
    {
        List<Vector2> listOfPositions = FilterOutOccupiedPositions(GetListOfYZeroEmptySpots(), false);

        // Random.Range(0, Count) can return any index, but the list must be non-empty, so
        // CanSpawnNewUnit should be checked first.
        Vector2 randomPos = listOfPositions[Random.Range(0, listOfPositions.Count)];
        return randomPos;
    }

    public List<Vector2> GetListOfYZeroEmptySpots()
    {
        List<Vector2> listOfPositions = GetPossibleStartingUnitPositions(false);

        for (int i = listOfPositions.Count - 1; i > -1; i--)
        {
            Vector2 pos = listOfPositions[i];
            // Keeps row 0 only, which leaves at most (1,0) through (4,0).
            if (pos.y != 0)
            {
                listOfPositions.RemoveAt(i);
            }
        }

        return listOfPositions;
    }

    public Vector2 GetRandomSpawnPosition()
    {
        List<Vector2> listOfPositions = GetPossibleStartingUnitPositions(false);

        // Picks from rows 0 to 4 of the inner columns; the list must be non-empty.
        Vector2 randomPos = listOfPositions[Random.Range(0, listOfPositions.Count)];
        return randomPos;
    }

    public void TutorialHighlightTile(Vector2 t)
    {
        GetTile(t).SetTutorialHighlight(true);
    }

    public void TutorialTURNOFFALLHIGLIGHTS()
    {
        foreach (Tile tile in newGrid)
        {
            tile.SetTutorialHighlight(false);
        }
    }

    public Vector2 GetPossibleTreeSpot()
    {
        List<Vector2> listOfPositions = GetAllUnoccupiedTiles();

        //delete all edging tiles
        for (int i = listOfPositions.Count - 1; i > -1; i--)
        {
            // Keeps interior tiles only, with x and y both in 1 to 4. At least one of them must be
            // empty for the pick below.
            if (listOfPositions[i].x != 0 && listOfPositions[i].x != 5 && listOfPositions[i].y != 0 && listOfPositions[i].y != 5)
            {
                continue;
            }

            listOfPositions.RemoveAt(i);
        }

        return listOfPositions[Random.Range(0, listOfPositions.Count)];
    }
}
