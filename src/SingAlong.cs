/*
 * A skill that gives coolPointsAllInMusic when every unit other than the karaoke machine stands on
 * a music tile, and coolPoints otherwise. Each case shows its own floating text at the caster.
 */
using UnityEngine;

public class SingAlong : Skill
{
    public int coolPoints;
    public int coolPointsAllInMusic;

    public override void SpecificSkillCode(Vector2 position = new Vector2())
    {
        if(AllUnitsInMusic() == true)
        {
            gameController.GainHappiness(coolPointsAllInMusic, owner.GetPosition());
            gameController.ui.PlayTextEvent("EVERYONE SING ALONG!!!", owner.GetPosition());
            return;
        }

        gameController.GainHappiness(coolPoints, owner.GetPosition());
        gameController.ui.PlayTextEvent("La la laaaa!", owner.GetPosition());
    }

    bool AllUnitsInMusic()
    {
        foreach(WorldObject w in gameController.allWorldObjects)
        {
            // One unit off the music is enough to fall back to the ordinary payout. World objects
            // without a Unit component are ignored.
            if(w.GetComponent<Unit>() && !w.GetComponent<KaraokeMachine>() && !w.GetMyTile().hasMusic)
            {
                return false;
            }
        }

        return true;
    }
}
