/*
 * Plain data holder for a light: texture, tint, range and world position. Each value is set in the
 * constructor and can be read and written through a property, with no checks or derived values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class Light
    {
        private float range;
        private Texture2D lightTexture;
        private Color color;
        private Vector2 position;

        public Light(Texture2D texture, Color color, float range, Vector2 position)
        {
            lightTexture = texture;
            this.color = color;
            this.range = range;
            this.position = position;
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Range
        {
            get { return range; }
            set { range = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Texture2D LightTexture
        {
            get { return lightTexture; }
            set { lightTexture = value; }
        }
    }
}
