using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// Label that floats upward and fades out, then removes itself from its parent.
    /// </summary>
    public class GUIFloatingText : GUIItem
    {
        // Labels
        GUILabel text;
        GUILabel outLine;

        // y speed
        float yFloatSpeed = -0.25f;

        public GUIFloatingText(Vector2 position, string value, Color color, Color outlineColor, SpriteFont font, TimeSpan timeToFade) : base(position)
        {
            text = new GUILabel(Vector2.Zero, value, color, font);
            text.CameraModified = true;

            // Offset by (2,2) and added before the main label, so it is drawn behind it as an
            // outline or shadow copy.
            outLine = new GUILabel(new Vector2(2,2), value, outlineColor, font);

            AddGUIItem(outLine);
            AddGUIItem(text);

            Status = new GUIStatusFade(timeToFade, 1, 0);
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);
        }

        public override Vector2 ActualPosition
        {
            get
            {
                return position;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Moves up a quarter pixel each update, independent of frame time.
            position.Y += yFloatSpeed;
            // Remove once alpha is 0
            // Faded out
            if (Alpha <= 0)
            {
                // Once faded out, the item removes itself, so Parent must still be set at this
                // point.
                Parent.RemoveGUIItem(this);
            }
        }
    }
}
