/*
 * Builds a tree of on-screen elements in which each node keeps a parent link, a list of children
 * and a fade status. Update, Render and RenderOnScreen recurse through the children, and an
 * element's actual position and alpha are found by walking up the parent links. GUITipDisplay
 * builds on it with one label child, swapping that label's fade status to fade a tip in, hold it
 * and fade it out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// A GUI element that can hold child elements.
    /// </summary>
    public class GUIItem
    {
        /// <summary>
        /// Children in insertion order: Render and RenderOnScreen visit them in this order, and
        /// Update visits them in reverse.
        /// </summary>
        List<GUIItem> guiItems = new List<GUIItem>();

        protected Vector2 position;

        GUIFadeStatus status = new GUIStatusStatic(1f);
        // Used for drawing up heirarchies
        GUIItem parent;

        public GUIItem(Vector2 position)
        {
            this.position = position;
        }

        public void AddGUIItem(GUIItem item)
        {
            // Sets the back link before adding, so the child's ActualPosition and ActualAlpha
            // include this item; adding the same item twice lists it twice.
            item.parent = this;
            guiItems.Add(item);
        }
        public void RemoveGUIItem(GUIItem item)
        {
            item.parent = null;
            guiItems.Remove(item);
        }

        public void RemoveAllChildren()
        {
            // Clears only the list: the removed children keep their parent link.
            guiItems.Clear();
        }

        /// <summary>
        /// The base draws nothing itself and only forwards to the children, so an override must
        /// call base to keep its children drawn.
        /// </summary>
        public virtual void Render(SpriteBatch batch)
        {
            for (int i = 0; i < guiItems.Count; i++)
            {
                guiItems[i].Render(batch);
            }
        }

        public virtual void RenderOnScreen(SpriteBatch batch)
        {
            for (int i = 0; i < guiItems.Count; i++)
            {
                guiItems[i].RenderOnScreen(batch);
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            status.Update(gameTime);
            // A finished fade is replaced by a static status holding its final alpha, so it stops
            // advancing; for example, a 0 to 0.6 fade ends as GUIStatusStatic(0.6).
            if (status.Done && status.Status == GUIFadeStatus.GUIStatus.Fading)
            {
                status = new GUIStatusStatic(status.Alpha);
            }

            // Walked from the end, as a child can remove itself while it updates.
            for (int i = guiItems.Count - 1; i >= 0; i--)
            {
                guiItems[i].Update(gameTime);
            }
        }

        public virtual Vector2 ActualPosition
        {
            get
            {
                // Offsets add up the chain: a child at (10, 5) under a parent whose actual
                // position is (100, 50) ends up at (110, 55).
                if (parent != null)
                    return parent.ActualPosition + Position;
                else
                    return Position;
            }
        }

        public GUIFadeStatus Status
        {
            set { status = value; }
            get { return status; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        protected float ActualAlpha
        {
            get
            {
                // Alphas multiply down the chain: 0.5 on the parent and 0.6 on the child give 0.3.
                if (parent != null)
                    return parent.ActualAlpha * Alpha;
                else
                    return Alpha;
            }
        }

        public float Alpha
        {
            get { return status.Alpha; }
        }

        public GUIItem Parent { get { return parent; } }
    }

    /// <summary>
    /// Shows one tip that fades in over 2 s, stays until 11 s have passed since it was
    /// shown, then fades out over 2 s.
    /// </summary>
    public class GUITipDisplay : GUIItem
    {
        /// <summary>
        /// Time since the current tip was activated; it advances only while activated is true.
        /// </summary>
        TimeSpan elapsedTime;
        bool activated;
        GUIMultilineLabel tip;

        TimeSpan displayTime = new TimeSpan(0,0,11);
        TimeSpan transitionTime = new TimeSpan(0,0,2);
        float maxAlpha = .6f;
        //Plus there's a base of 2 so it's a display time of 13

        public GUITipDisplay(Vector2 position)
            : base(position)
        {
            // The label sits 200 units above the display's position and starts invisible at alpha
            // 0.
            tip = new GUIMultilineLabel(tips.FirstRound, new Vector2(0,-200), Color.DarkGray, Game1.DataManager.GUIFontBiggerPlayerName);
            AddGUIItem(tip);
            tip.Status = new GUIStatusStatic(0f);
        }

        public void DisplayRandomTip()
        {
            String tipToDisplay = "Default Tip";

            try
            {
                // Random.Next(1, 13) yields 1 to 12, so the key is one of Tip1 through Tip12 in
                // the tips resources.
                tipToDisplay = tips.ResourceManager.GetString("Tip" + RandomHelper.Random.Next(1, 13));
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                tipToDisplay = "'Youve had enough tips!' -Creator";
            }

            ActivateTip(tipToDisplay);
        }

        public void DisplayTip(String value)
        {
            ActivateTip(value);
        }

        void DeactivateTip()
        {
            // Called from Update once the window has passed. The fade-out always starts from
            // maxAlpha, and nothing more runs until the next ActivateTip.
            activated = false;
            elapsedTime = TimeSpan.Zero;
            // Make the tip fade away.
            tip.Status = new GUIStatusFade(transitionTime, maxAlpha, 0f);
        }

        void ActivateTip(String value)
        {
            activated = true;
            // The display time counts from this tip.
            elapsedTime = TimeSpan.Zero;
            tip.SetValue(value);
            // Each new tip fades in from 0 even if one is already showing, so calling DisplayTip
            // mid-display makes the label jump to transparent first.
            tip.Status = new GUIStatusFade(transitionTime, 0f, maxAlpha);
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (activated)
            {
                elapsedTime += gameTime.ElapsedGameTime;

                // The test is strictly greater than, so deactivation comes on the first frame
                // after 11 s; the 2 s fade-in runs inside that window, leaving about 9 s at the
                // full 0.6.
                if (elapsedTime > displayTime)
                    DeactivateTip();
            }
        }
    }
}
