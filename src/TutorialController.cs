/*
 * Sets tutorial highlights for the current step. DoYourStuff clears every highlight through the
 * map, then picks a routine by mission number. Each routine highlights tiles according to the
 * dialogue index that DialogueManager reports. It has to be called again whenever the dialogue
 * advances for the highlights to follow it. Each highlight pass scans the whole newGrid.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public GameController gameController;
    public DialogueManager dialogue;
    int index;
    public void DoYourStuff()
    {
        gameController.map.TutorialTURNOFFALLHIGLIGHTS();
        // A mission number other than 0, 1 or 2 matches no case, which leaves the board with no
        // highlights after the clear.
        switch (gameController.mission.number)
        {
            case 0:
                Mission0();
                break;
            case 1:
                Mission1();
                break;
            case 2:
                Mission2();
                break;
        }
    }
    void Mission0()
    {
        int dialogueIndex = dialogue.currentDialogueIndex;
        //music tutorial
        if (dialogueIndex == 1) 
        {
            // At dialogue step 1, every tile holding chips or soda is highlighted. The loop bounds
            // come from the array's own dimensions, not from Map.gridSize.
            Tile tile;

            Tile[,] grid = gameController.map.newGrid;

            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int x = 0; x < xLen; x++)
            {
                for (int y = 0; y < yLen; y++)
                {
                    tile = grid[x, y];
                    if (tile.HasChipsOrSoda())
                    {
                        tile.SetTutorialHighlight(true);
                    }
                }
            }
        }
        //move tutorial
        if (dialogueIndex == 2)
        {
            // Step 2 highlights the tile under the first Horsey found in the scene, so this step
            // expects a Horsey to exist.
            FindObjectOfType<Horsey>().GetComponent<Unit>().GetMyTile().SetTutorialHighlight(true);
        }
    }
    void Mission1()
    {
        int dialogueIndex = dialogue.currentDialogueIndex;
        //highlight pawns
        if (dialogueIndex == 0)
        {
            // Step 0 highlights every tile whose unit carries a Pawn component.
            Tile tile;

            Tile[,] grid = gameController.map.newGrid;

            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int x = 0; x < xLen; x++)
            {
                for (int y = 0; y < yLen; y++)
                {
                    tile = grid[x, y];
                    if (tile.HasUnit() && tile.GetUnit().GetComponent<Pawn>())
                    {
                        tile.SetTutorialHighlight(true);
                    }
                }
            }
        }
        //highlight promotion row
        if (dialogueIndex == 1)
        {
            Tile tile;

            Tile[,] grid = gameController.map.newGrid;

            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int x = 0; x < xLen; x++)
            {
                for (int y = 0; y < yLen; y++)
                {
                    tile = grid[x, y];
                    // Step 1 highlights the whole row at y equal to 5, tested on each tile's
                    // position rather than its array index.
                    if (tile.GetPosition().y == 5)
                    {
                        tile.SetTutorialHighlight(true);
                    }
                }
            }
        }
        //highlight promotion building
        if (dialogueIndex == 2)
        {
            Tile tile;

            Tile[,] grid = gameController.map.newGrid;

            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int x = 0; x < xLen; x++)
            {
                for (int y = 0; y < yLen; y++)
                {
                    tile = grid[x, y];
                    // Step 2 highlights every tile with any building, whatever its kind.
                    if (tile.HasBuilding())
                    {
                        tile.SetTutorialHighlight(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Mission 2 is matched in the switch but highlights nothing, so that mission only sees the
    /// cleared board.
    /// </summary>
    void Mission2()
    {

    }
}
