/*
 * Drops soda or chips onto random unoccupied map tiles on a turn-based timer. Init must run first
 * to take the spawn rate from the mission. Each Tick advances the counter, recomputes the rate for
 * the current song, and spawns once the counter reaches it. The soda-or-chips choice is weighted
 * by the two percent fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomResourceSpawner : MonoBehaviour
{
    public GameController gameController;
    public Map map;
    public int chipsPercent;
    public int sodaPercent;
    public int rate;
    public int unmodifiedRate;
    int timer;

    public void Init()
    {
        rate = gameController.mission.spawnRate;
        unmodifiedRate = rate;
    }

    public void Tick()
    {
        if(gameController.mission.resourcesSpawn == false) { return; }
        timer++;

        // During MagicNNice with a karaoke machine present, the interval shrinks by the song's
        // increase, using the powered value while the machine is active. For example, rate 6 minus
        // 2 spawns every fourth tick.
        if (gameController.currentSong.songType == SongType.MagicNNice && gameController.theKaraokeMachine != null)
        {
            if (gameController.theKaraokeMachine.GetComponent<KaraokeMachine>().active == true)
            {
                rate = gameController.mission.spawnRate - gameController.currentSong.GetComponent<MagicNNice>().snackRateIncreasePowered;
            }
            else
            {
                rate = gameController.mission.spawnRate - gameController.currentSong.GetComponent<MagicNNice>().snackRateIncrease;
            }
        }
        else
        {
            rate = gameController.mission.spawnRate;
        }

        // The counter is not reset when the rate changes, so if it already exceeds a shortened
        // rate, the spawn happens on that tick.
        if (timer >= rate)
        {
            timer = 0;
            SpawnRandomResource();
        }
    }

    public void SpawnRandomResource()
    {
        // Random.Range with ints excludes the upper bound, so with soda 50 and chips 50 the roll
        // is 0 to 99 and soda wins on 0 to 49.
        int total = sodaPercent + chipsPercent;
        int random = Random.Range(0, total);

        if (random < sodaPercent)
        {
            Spawn("soda");
        }
        else
        {
            Spawn("chips");
        }
    }

    public void Spawn(string s)
    {
        Vector2 spawnPosition = GetRandomFreeLocation();
        // (-1, -1) is GetRandomFreeLocation's signal for no free tile, and nothing spawns then.
        if (spawnPosition == new Vector2(-1, -1))
        {
            return;
        }
        GameObject newSpawn = gameController.SpawnWorldObject(s, spawnPosition);
        // Chips get their timer shifted by -2 to +2, since the upper bound 3 is excluded, so their
        // lifetimes vary.
        if (s == "chips") { newSpawn.GetComponent<Resource>().timer += Random.Range(-2, 3); }

        newSpawn.GetComponent<WorldObject>().VisualFallFromAbove();
    }

    public Vector2 GetRandomFreeLocation()
    {
        List<Vector2> freeTiles = map.GetAllUnoccupiedTiles();
        if (freeTiles.Count == 0)
        {
            return new Vector2(-1, -1);
        }
        return freeTiles[Random.Range(0, freeTiles.Count)];
    }

}
