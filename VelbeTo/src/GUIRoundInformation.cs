/*
 * Shows the current round number and a break-time value from a RoundManager as four labels grouped
 * under one GUI item. On each Update the round manager's status is compared with the state of the
 * break labels. Entering the time between rounds fades the two break labels in, and leaving it
 * fades them out. A new fade starts only once the previous one has settled. The displayed numbers
 * are refreshed only while breakTimeText's status is Static, so the text does not change during a
 * fade.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    public class GUIRoundInformation : GUIItem 
    {
        private GUILabel roundtextDisplay;
        private GUILabel roundDisplay;
        private GUILabel breakTimeText;
        private GUILabel breakTime;
        private RoundManager roundManager;
        /// <summary>
        /// Duration passed to every fade this item starts: two seconds.
        /// </summary>
        private TimeSpan transitionTime = new TimeSpan(0, 0, 2); 

        public GUIRoundInformation(Vector2 position, RoundManager roundManager)
            : base(position)
        {
            this.roundManager = roundManager;

            roundtextDisplay = new GUILabel(new Vector2(-130f, 0f), "Round", new Color(Color.White, 120), Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(roundtextDisplay);
            roundtextDisplay.Scale = 1.5f;

            roundDisplay = new GUILabel(new Vector2(-98f, 30f), " 0", new Color(Color.White, 120), Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(roundDisplay);
            roundDisplay.Scale = 1.5f;

            breakTimeText = new GUILabel(new Vector2(100f, 0f), "Break Time", new Color(Color.Red, 120), Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(breakTimeText);
            breakTimeText.Scale = 1.5f;

            breakTime = new GUILabel(new Vector2(158f, 30f), " 0", new Color(Color.Red, 120), Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(breakTime);
            breakTime.Scale = 1.5f;
        }


        #region Update

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (roundManager.Status == RoundManager.GameStatus.TimeBetweenRounds)
            {
                // Requiring both a Static status and zero alpha makes the fade-in start once per
                // break; without it a new fade would be assigned every frame and replace the
                // running one.
                if (breakTime.Status.Status == GUIFadeStatus.GUIStatus.Static && breakTime.Alpha == 0f)
                {
                    breakTime.Status = new GUIStatusFade(transitionTime, 0f, 1f);
                    breakTimeText.Status = new GUIStatusFade(transitionTime, 0f, 1f);
                }
            }
            else
            {
                // Mirror of the fade-in: only settled, still-visible labels are faded out, so a
                // round that begins with the labels already hidden changes nothing.
                if (breakTime.Status.Status == GUIFadeStatus.GUIStatus.Static && breakTime.Alpha != 0f)
                {
                    breakTime.Status = new GUIStatusFade(transitionTime, 1f, 0f);
                    breakTimeText.Status = new GUIStatusFade(transitionTime, 1f, 0f);
                }
            }

            if (breakTimeText.Status.Status == GUIFadeStatus.GUIStatus.Static)
            {
                // Values below 10 get a leading space so that one- and two-digit numbers both take
                // two characters, e.g. round 7 shows " 7" and round 12 shows "12"; the break value
                // is padded the same way.
                if (roundManager.Round < 10)
                {
                    this.roundDisplay.Value = " " + roundManager.Round.ToString();
                }
                else
                {
                    this.roundDisplay.Value = roundManager.Round.ToString();
                }
                if(roundManager.GapBonus < 10)
                {
                    this.breakTime.Value = " " + roundManager.GapBonus.ToString();
                }
                else
                {
                    this.breakTime.Value = roundManager.GapBonus.ToString();
                }
            }
        }
        #endregion
    }
}
