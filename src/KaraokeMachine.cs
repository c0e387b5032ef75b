/*
 * Karaoke building that marks which tiles hear the current song and shows that song's CD icon.
 * CreateMyMusicTiles sets a radius from the song's volume, then starts music on every other tile
 * closer than that radius and stops it on the rest. GetDescription returns the song's click text,
 * chosen by whether the building is active.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class KaraokeMachine : Building
{
    public Sprite queensprite;
    public Sprite doublepawnsprite;
    public Sprite twoxsprite;
    public Sprite musicsprite;
    public Sprite plus12sprite;
    public float range;
    public GameObject myCD;
    public GameObject poweredUp;
    
    
   public void CreateMyMusicTiles() {
       GameController gameController = FindObjectOfType<GameController>();
       Song s = gameController.currentSong;
       ChangeCDSprite(s);

       // Volume -1 gives radius 2.1, 1 gives 4 and anything else 3. With positions one unit apart,
       // at 2.1 a diagonal neighbor (1.41 away) is in range but a tile at offset (2, 1), 2.24
       // away, is not.
       if (s.volume == -1) {
           range = 2.1f;
       } else if (s.volume == 1) {
           range = 4f;
       } else {
           range = 3f;
       }

       Tile[,] grid = gameController.map.newGrid;
       int squaresX = grid.GetLength(0);
       int squaresY = grid.GetLength(1);
       for (int x = 0; x < squaresX; x++) {
           for (int y = 0; y < squaresY; y++) {
               Tile t = grid[x, y];
               float difference = Vector2.Distance(t.GetPosition(), transform.position);
               // The machine's own tile is skipped, so its music state is never changed here.
               if (t.GetPosition() == (Vector2) transform.position) {continue; }
               // Strict less-than: a tile exactly at the range distance stops its music.
               if (difference < range) {
                   t.startMusic(); } else {
                   t.stopMusic(); }
           }
       }
    }

   private void ChangeCDSprite(Song s) {
       Sprite firstSprite = queensprite;
       // Song types not listed keep the queen sprite.
       switch (s.songType) {
           case SongType.RockinRhubharhb:
               firstSprite = plus12sprite;
               break;
           case SongType.MagicNNice:
               firstSprite = twoxsprite;
               break;
           case SongType.AllNightWormBoy:
               firstSprite = musicsprite;
               break;
           case SongType.GhoulishAppearance:
               firstSprite = doublepawnsprite;
               break;
           case SongType.CoolSong:
               firstSprite = queensprite;
               break;
           default:
               break;
       }

       myCD.GetComponent<SpriteRenderer>().sprite = firstSprite;
       // Jumps in place: three hops of height .5 over 2 seconds, ending where it began.
       myCD.transform.DOLocalJump(myCD.transform.localPosition, .5f, 3, 2f).SetEase(Ease.Linear);
   }

   public string GetDescription() {
       GameController gameController = FindObjectOfType<GameController>();
       if (active) {
           return gameController.currentSong.clickOnKaraokeWorked;
       } else {
           return gameController.currentSong.clickOnKaraoke;
       }

   }
}
