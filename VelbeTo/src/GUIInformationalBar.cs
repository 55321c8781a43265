using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    /// <summary>
    /// Horizontal bar centered on its position. The foreground is drawn over a black background and
    /// its width is scaled by value.
    /// </summary>
    public class GUIInformationalBar : GUIItem
    {
        private Vector2 size; // Size of Informational Bar
        private GUIImage background;
        private Texture2D foreground;
        private Color color;

        // Value must be between 0 - 1, 1 represents a full bar
        private float value = 1;
        // Adds Two Images one for background and one for foreground (which is the value)
        public GUIInformationalBar(Vector2 position, Vector2 size, Texture2D barTexture, float initalValue)
            : base(position)
        {
            this.size = size;
            value = initalValue;
            background = new GUIImage(new Vector2(0, 0), Color.Black, size);
            AddGUIItem(background);
            foreground = barTexture;
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);

            // The foreground's left edge is half the size left of ActualPosition. Example: size
            // 200 with value 0.25 draws 50 pixels wide, starting 100 left of the center.
            batch.Draw(foreground,
                new Rectangle(
                    (int)(ActualPosition.X - (size.X / 2)), // Gets the Acutal X Position
                    (int)(ActualPosition.Y - (size.Y / 2)), // Gets the Actual Y Position
                    (int)(size.X * value),
                    (int)(size.Y)),
                new Color(color, ActualAlpha));
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public float Value
        {
            get
            {
                return value;
            }
            set
            {
                // Values outside 0 to 1 are silently ignored and the old value stays. The
                // constructor does not go through this check.
                if (value >= 0 && value <= 1)
                {
                    this.value = value;
                }
            }
        }
    }
}
