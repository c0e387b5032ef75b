using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Coroutine yield instructions for tweens. Each keeps waiting only while the tween is active,
    /// so killing the tween always ends the wait.
    /// </summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Waits until killed or complete
        /// </summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }
            public override bool keepWaiting
            {
                get {
                    // Ends when the tween completes or is killed, whichever comes first.
                    return t.active && !TweenExtensions.IsComplete(t);
                }
            }
        }
        /// <summary>
        /// Waits until killed or put in a rewinded position
        /// </summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForRewind(Tween tween)
            {
                t = tween;
            }
            public override bool keepWaiting
            {
                get {
                    // Waits until the tween has played once and position times (completed loops +
                    // 1) is zero. For example, position 0.4 after one loop gives 0.8, so it keeps
                    // waiting.
                    return t.active && (!t.playedOnce || t.position * (TweenExtensions.CompletedLoops(t) + 1) > 0);
                }
            }
        }
        /// <summary>
        /// Waits until killed
        /// </summary>
        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForKill(Tween tween)
            {
                t = tween;
            }
            public override bool keepWaiting
            {
                get {
                    return t.active;
                }
            }
        }
        /// <summary>
        /// Waits until the tween has done the given amount of loops
        /// </summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }
            public override bool keepWaiting
            {
                get {
                    // With elapsedLoops 3 it keeps waiting while CompletedLoops is 0, 1 or 2.
                    return t.active && TweenExtensions.CompletedLoops(t) < elapsedLoops;
                }
            }
        }
        /// <summary>
        /// Waits until the tween has reached the given position (loops included, delays excluded)
        /// </summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }
            public override bool keepWaiting
            {
                get {
                    // The target is compared against position times (completed loops + 1). For
                    // example, position 0.5 after one completed loop gives 1.0.
                    return t.active && t.position * (TweenExtensions.CompletedLoops(t) + 1) < position;
                }
            }
        }
        /// <summary>
        /// Waits until the tween has started (meaning when it's set in a playing state for the first time - so not when a delay starts)
        /// </summary>
        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForStart(Tween tween)
            {
                t = tween;
            }
            public override bool keepWaiting
            {
                get {
                    // Ends once playedOnce is set or the tween is killed.
                    return t.active && !t.playedOnce;
                }
            }
        }
    }
}
