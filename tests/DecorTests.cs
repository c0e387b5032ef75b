/*
 * Each test starts a scene through Kit, moves the engine loop on with Player.Wait, and then reads
 * object state to check timed effects. The first test visits the title scene (2), the overmap (3)
 * and a dev match in turn. The second test runs tweens in scene 0 and polls each wait
 * instruction's keepWaiting after every wait.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Kit;

// The decorative behaviours in their scenes, and the tween wait instructions.
public class DecorTests
{
    [Fact]
    public void DecorationsRunInTheirScenesAndDoTheirPart()
    {
        Begin(2);
        Transform gear = Player.Find("Gear").transform, horse = Player.Find("HideyHorse").transform;
        var title = Player.Find("Title").GetComponent<TMPro.TextMeshProUGUI>();
        // At 0.5 s the gear has already turned while the horse still sits at y = -200; by 5.7 s in
        // all the horse has risen to 0, and the title spacing, title scale and logo alpha have
        // reached their end values.
        Player.Wait(0.5f);
        Assert.NotEqual(0f, gear.localRotation.z);
        Assert.Equal(-200f, horse.position.y);
        Player.Wait(5.2f);
        Assert.Equal(0f, horse.position.y);
        Assert.True(title.characterSpacing > 5);
        Assert.Equal(new Vector3(1.05f, 1.05f, 1.05f), title.transform.localScale);
        Assert.Equal(1f, Player.Find("Logo").GetComponent<UnityEngine.UI.Image>().color.a);
        NoErrors();

        Begin(3);
        Transform cloud = Player.Find("Cloud1").transform, knight = Player.Find("KnightSprite").transform;
        Player.Wait(0.1f);
        float cloudX = cloud.position.x, highest = 0;
        // A bob can peak between samples, so the knight's local y is read after each of 128 single
        // steps and only the highest value is kept.
        for (int i = 0; i < 128; i++)
        {
            Player.Wait(Player.Step);
            highest = System.Math.Max(highest, knight.localPosition.y);
        }
        Assert.True(cloud.position.x < cloudX);
        Assert.True(highest > 0.2f);
        NoErrors();

        var gc = Match();
        Clear();
        Unit horsey = Put("Horsey", 2, 0);
        Player.Wait(0.1f);
        // Exactly one active spawn-effect clone is expected 0.1 s after Put, and none by 0.7 s.
        Assert.Single(EngineLoop.Objects, g => g.name == "SpawnEffect(Clone)" && g.activeInHierarchy);
        Player.Wait(0.6f);
        Assert.DoesNotContain(EngineLoop.Objects, g => g.name == "SpawnEffect(Clone)" && g.activeInHierarchy);
        Quaternion clock = gc.Clock.transform.rotation;
        Player.Click(2, 0);
        Player.Wait(Player.Step);
        // (3, 2) is a knight move from the horsey's (2, 0), so its box is shown; two alpha reads
        // taken 0.2 s apart must differ.
        var box = At(3, 2).selectionBoxGraphic.GetComponent<SpriteRenderer>();
        float alpha = box.color.a;
        Player.Wait(0.2f);
        Assert.NotEqual(alpha, box.color.a);
        Player.Press("SkillSlot1", "ClickButton");
        Player.Wait(Player.Step);
        // Using the skill must turn the clock and show a FloatingEffect at once; a TextEvent
        // follows within 1 s, and by 2.5 s both are gone and nothing is left animating.
        Assert.NotEqual(clock.z, gc.Clock.transform.rotation.z);
        Assert.Contains(EngineLoop.Objects, g => g.activeInHierarchy && g.GetComponent<FloatingEffect>());
        Player.Wait(1);
        Assert.Contains(EngineLoop.Objects, g => g.activeInHierarchy && g.GetComponent<TextEvent>());
        Player.Wait(1.5f);
        Assert.DoesNotContain(EngineLoop.Objects, g => g.activeInHierarchy && (g.GetComponent<TextEvent>() || g.GetComponent<FloatingEffect>()));
        Assert.Empty(gc.currentlyAnimatingObjects);
        Tile music = gc.map.newGrid.Cast<Tile>().First(t => t.hasMusic);
        Assert.Equal(music.dark ? "MusicTileBlue" : "MusicTileRed", music.mySprite.GetComponent<SpriteRenderer>().sprite.name);
        NoErrors();
    }

    [Fact]
    public void WaitInstructionsWaitUntilTheirPointAndStopWhenTheTweenIsKilled()
    {
        Begin(0);
        var target = new GameObject("target").transform;
        // The linear move takes 1 s to reach x = 4, so x = 2 falls halfway; the scale tween runs
        // three 0.25 s loops, 0.75 s in all.
        Tween move = target.DOMove(new Vector3(4, 0, 0), 1f).SetEase(Ease.Linear);
        Tween loop = target.DOScale(2f, 0.25f).SetLoops(3);
        var complete = new DOTweenCYInstruction.WaitForCompletion(move);
        var start = new DOTweenCYInstruction.WaitForStart(move);
        var half = new DOTweenCYInstruction.WaitForPosition(move, 0.5f);
        var loops = new DOTweenCYInstruction.WaitForElapsedLoops(loop, 2);
        var rewind = new DOTweenCYInstruction.WaitForRewind(loop);
        Assert.True(start.keepWaiting && complete.keepWaiting && half.keepWaiting && loops.keepWaiting && rewind.keepWaiting);
        // One extra step is added to each wait so every checked point has been passed, not just
        // reached: at 0.5 s plus a step the move is past 0.5 and two loops have elapsed, but the
        // move only completes after 1 s.
        Player.Wait(Player.Step);
        Assert.False(start.keepWaiting);
        Assert.True(half.keepWaiting);
        Player.Wait(0.25f);
        Assert.True(rewind.keepWaiting);
        Player.Wait(0.25f);
        Assert.False(half.keepWaiting);
        Assert.False(loops.keepWaiting);
        Assert.True(complete.keepWaiting);
        Player.Wait(0.5f);
        Assert.False(complete.keepWaiting);
        Assert.Equal(new Vector3(4, 0, 0), target.position);
        Assert.Equal(new Vector3(2, 2, 2), target.localScale);

        var other = new GameObject("other").transform;
        // With infinite loops (-1), completion, a rewind and a position of 100 s never come, so
        // after 2.5 s all four instructions still wait.
        Tween forever = other.DOMove(new Vector3(9, 9, 0), 1f).SetLoops(-1);
        var kill = new DOTweenCYInstruction.WaitForKill(forever);
        var never = new DOTweenCYInstruction.WaitForCompletion(forever);
        var rewound = new DOTweenCYInstruction.WaitForRewind(forever);
        var far = new DOTweenCYInstruction.WaitForPosition(forever, 100f);
        Player.Wait(2.5f);
        Assert.True(kill.keepWaiting && never.keepWaiting && rewound.keepWaiting && far.keepWaiting);
        // Destroying the target's object must end the tween, so within two steps every instruction
        // stops waiting, even those whose own point never came.
        Object.Destroy(other.gameObject);
        Player.Wait(2 * Player.Step);
        Assert.False(kill.keepWaiting || never.keepWaiting || rewound.keepWaiting || far.keepWaiting);
        NoErrors();
    }
}
