/*
 * Fade statuses give a GUI element its own alpha. A static status keeps a fixed value, while a
 * fading status moves linearly from a start alpha to an end alpha over a time span, advanced by
 * Update and marked Done when the span is over.
 */
using System;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    public abstract class GUIFadeStatus
    {
        public enum GUIStatus
        {
            Static,
            Fading,
            
        }

        /// <summary>
        /// Set only by GUIStatusFade; GUIItem replaces a fading status that is Done with a static
        /// one.
        /// </summary>
        protected bool done;

        protected GUIStatus status;

        protected float alpha;

        public virtual void Update(GameTime time) { }
        public GUIStatus Status { get { return status; } }
        public bool Done { get { return done; } }
        public float Alpha { get { return alpha; } }
    }

    public class GUIStatusStatic : GUIFadeStatus
    {
        public GUIStatusStatic(float value)
        {
            status = GUIStatus.Static;
            alpha = value;
        }
    }

    public class GUIStatusFade : GUIFadeStatus
    {
        float initialAlpha;

        float fadeTo;

        TimeSpan totalTime;
        TimeSpan currentTimeElapsed;

        #region Accessors

        public float FadeTo { get { return fadeTo; } }
        public TimeSpan TotalTime { get { return totalTime; } }
        public TimeSpan CurrentTime { get { return currentTimeElapsed; } }
        #endregion

        public GUIStatusFade(TimeSpan transitionTime, float initialAlpha, float fadeTo)
        {
            status = GUIStatus.Fading;
            this.totalTime = transitionTime;
            this.fadeTo = fadeTo;
            this.initialAlpha = initialAlpha;
        }

        public override void Update(GameTime time)
        {
            base.Update(time);
            // Fade it in.
            currentTimeElapsed = currentTimeElapsed.Add(time.ElapsedGameTime);

            // The test is strictly later than the span; until then FadeAction interpolates, and at
            // exactly the span the formula already yields fadeTo.
            if (totalTime < currentTimeElapsed)
            {
                alpha = fadeTo;
                done = true;
            }
            else
                FadeAction(time);
        }

        protected void FadeAction(GameTime time)
        {
            // Linear blend: 0.5 s into a 2 s fade from 0 to 0.6 gives 0 + 0.25 × 0.6 = 0.15.
            alpha = initialAlpha + (((float)currentTimeElapsed.Ticks / (float)totalTime.Ticks) * (fadeTo - initialAlpha));
        }
    }
}
