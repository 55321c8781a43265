using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// A texture, or a solid colour, drawn centred on ActualPosition at Size. Nothing is drawn while
    /// it is not Active or has no texture.
    /// </summary>
    public class GUIImage : GUIItem
    {
        /// <summary>
        /// A white pixel, stretched and tinted for solid-colour images.
        /// </summary>
        private static Texture2D blank;

        private Texture2D texture;
        private Vector2 size;
        private Color color = Color.White;
        private bool active = true;

        public GUIImage(Vector2 position, Texture2D texture, Vector2 size)
            : base(position)
        {
            this.texture = texture;
            this.size = size;
        }

        public GUIImage(Vector2 position, Color color, Vector2 size)
            : base(position)
        {
            if (blank == null)
            {
                blank = new Texture2D(Game1.graphics.GraphicsDevice, 1, 1);
                blank.SetData(new Color[] { Color.White });
            }
            this.texture = blank;
            this.color = color;
            this.size = size;
        }

        public override void Render(SpriteBatch batch)
        {
            // Centred on ActualPosition, as GUIInformationalBar's foreground is.
            if (active && texture != null)
            {
                batch.Draw(texture,
                    new Rectangle(
                        (int)(ActualPosition.X - (size.X / 2)),
                        (int)(ActualPosition.Y - (size.Y / 2)),
                        (int)size.X,
                        (int)size.Y),
                    new Color(color, ActualAlpha));
            }

            base.Render(batch);
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public Vector2 Size
        {
            get { return size; }
            set { size = value; }
        }

        public bool Active
        {
            set { active = value; }
        }
    }
}
