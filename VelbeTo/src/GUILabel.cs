using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// One line of text drawn at ActualPosition. A CameraModified label is drawn in the camera pass
    /// (RenderOnScreen, world space) instead of the screen pass (Render).
    /// </summary>
    public class GUILabel : GUIItem
    {
        private string value;
        private Color color;
        private SpriteFont font;
        private float scale = 1f;
        private bool cameraModified;

        public GUILabel(Vector2 position, string value, Color color, SpriteFont font)
            : base(position)
        {
            this.value = value;
            this.color = color;
            this.font = font;
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);
            if (!cameraModified)
                DrawText(batch);
        }

        public override void RenderOnScreen(SpriteBatch batch)
        {
            base.RenderOnScreen(batch);
            if (cameraModified)
                DrawText(batch);
        }

        private void DrawText(SpriteBatch batch)
        {
            // The label's own alpha (120 of 255 for the round labels) is scaled by ActualAlpha.
            batch.DrawString(font, value, ActualPosition, new Color(color, color.A / 255f * ActualAlpha),
                0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public string Value
        {
            set { this.value = value; }
        }

        public float Scale
        {
            set { scale = value; }
        }

        public bool CameraModified
        {
            set { cameraModified = value; }
        }
    }
}
