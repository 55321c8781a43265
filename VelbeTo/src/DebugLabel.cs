/*
 * Holds the text, colour and position of one label that DebugManager draws. TransformedByCamera
 * decides which pass draws it: RenderOverlay for camera-transformed labels, RenderGUI for the
 * rest.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class DebugLabel
    {
        string text;                            // Text string
        Color color;                            // Text color
        Vector2 position;                       // Position to draw
        bool transformedByCamera = false;       // Should the text be drawn relative to the camera position (fixed to world)

        /// <summary>
        /// Leaves TransformedByCamera false, so RenderGUI draws this label.
        /// </summary>
        public DebugLabel(Vector2 position, string text, Color color)
        {
            this.color = color;
            this.text = text;
            this.position = position;
        }
        public DebugLabel(Vector2 position, string text, Color color, bool transformedByCamera)
        {
            this.transformedByCamera = transformedByCamera;
            this.color = color;
            this.text = text;
            this.position = position;
        }

        public bool TransformedByCamera
        { 
            get 
            { 
                return transformedByCamera; 
            } 
            set
            {
                transformedByCamera = value; 
            }
        }

        // Render with sprite font at position
        public void Render(SpriteBatch batch, SpriteFont font, Camera camera)
        {
            // The position is used as given; whether it ends up in world or screen space depends
            // on the batch the chosen DebugManager pass draws with.
            batch.DrawString(font, text, position, color);
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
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
    }
}
