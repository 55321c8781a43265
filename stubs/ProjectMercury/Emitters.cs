// Stand-in for ProjectMercury.Emitters (Mercury Particle Engine 3.x, outside code that can't be
// had): an emitter keeps only the settings that releasing and drawing its particles need.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury.Emitters
{
    public abstract class Emitter
    {
        struct Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        static readonly Random random = new Random();

        Particle[] particles;
        int count;
        Texture2D texture;

        /// <summary>
        /// Asset name of the particle texture.
        /// </summary>
        public string ParticleTexture { get; set; }

        /// <summary>
        /// How many particles can live at once.
        /// </summary>
        public int Budget { get; set; }

        /// <summary>
        /// Seconds a particle lives.
        /// </summary>
        public float Term { get; set; }

        /// <summary>
        /// Particles released by one trigger.
        /// </summary>
        public int ReleaseQuantity { get; set; }

        /// <summary>
        /// Pixels per second.
        /// </summary>
        public float ReleaseSpeed { get; set; }

        public Color ReleaseColour { get; set; }

        /// <summary>
        /// Size of a particle in pixels.
        /// </summary>
        public float ReleaseScale { get; set; }

        /// <summary>
        /// Angle in radians at which a new particle moves off.
        /// </summary>
        protected abstract float ReleaseAngle(Random random);

        internal void Initialise()
        {
            particles = new Particle[Budget];
            count = 0;
        }

        internal void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(ParticleTexture);
        }

        internal void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity && count < particles.Length; i++)
            {
                float angle = ReleaseAngle(random);
                particles[count].Position = position;
                particles[count].Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * ReleaseSpeed;
                particles[count].Age = 0f;
                count++;
            }
        }

        internal void Update(float seconds)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                particles[i].Age += seconds;
                if (particles[i].Age >= Term)
                    particles[i] = particles[--count];
                else
                    particles[i].Position += particles[i].Velocity * seconds;
            }
        }

        /// <summary>
        /// Draws the live particles centred on their positions, fading out over their term.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(texture.Width, texture.Height) / 2f;
            float scale = ReleaseScale / texture.Width;
            for (int i = 0; i < count; i++)
            {
                spriteBatch.Draw(texture, particles[i].Position, null, ReleaseColour * (1f - particles[i].Age / Term),
                    0f, origin, scale, SpriteEffects.None, 0f);
            }
        }
    }

    /// <summary>
    /// Releases particles within ConeAngle around Direction.
    /// </summary>
    public class ConeEmitter : Emitter
    {
        /// <summary>
        /// Radians.
        /// </summary>
        public float Direction { get; set; }

        /// <summary>
        /// Radians; a full turn releases in every direction.
        /// </summary>
        public float ConeAngle { get; set; }

        protected override float ReleaseAngle(Random random)
        {
            return Direction + ((float)random.NextDouble() - 0.5f) * ConeAngle;
        }
    }
}
