/*
 * Wraps a texture as a drawable effect that can fade out and then flag itself for removal. It
 * stays Active until SignalRemoval switches it to Fading. Each Update then lowers alpha by
 * fadeRate and rebuilds the colour. Once alpha has reached zero or below, the next Update sets
 * WaitingToBeRemoved, which an owner can poll through Status. Render draws the texture centred on
 * Position. The Color and Alpha setters keep the colour's alpha in step with the alpha field, on a
 * 0–255 scale divided by 255.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class Effect
    {
        public enum EffectStatus
        {
            Active,
            Fading,
            WaitingToBeRemoved
        }

        protected Vector2 position;
        protected Color color;
        /// <summary>
        /// Alpha uses a 0–255 scale, and 255 is fully opaque. It is divided by 255 each time it is
        /// applied to the colour.
        /// </summary>
        private float alpha = 255;
        /// <summary>
        /// Starting from 255, ten fading Updates bring alpha to 5 and the eleventh brings it to
        /// -20. A twelfth Update then marks the effect for removal.
        /// </summary>
        private float fadeRate = 25;
        protected EffectStatus status = EffectStatus.Active;
        protected Texture2D texture;
        protected SpriteEffects spriteEffects;
        protected float rotation;

        public bool Visible;

        #region Constructors

        public Effect(Vector2 position, Texture2D texture, Color color, float alpha)
        {
            // Alpha has to be assigned before Color because the Color setter reads the alpha
            // field. If the order were swapped, the default 255 would be applied instead of the
            // alpha passed in.
            this.alpha = alpha;
            this.Color = color;
            this.position = position;
            this.texture = texture;

        }

        public Effect(Vector2 position, Texture2D texture)
        {
            this.Color = Color.White;
            this.position = position;
            this.texture = texture;
        }

        public Effect(Vector2 position, Texture2D texture, float rotation)
        {
            this.rotation = rotation;
            this.Color = Color.White;
            this.position = position;
            this.texture = texture;
        }

        public Effect(Vector2 position, float rotation, Texture2D texture, Color color, float alpha)
        {
            this.alpha = alpha;
            this.rotation = rotation;
            this.Color = color;
            this.position = position;
            this.texture = texture;
        }

        #endregion

        #region Methods

        public void Update(GameTime time)
        {
            if (status == EffectStatus.Fading)
            {
                // The check comes before the decrement, so the removal status appears one Update
                // after alpha drops to zero or below.
                if (alpha <= 0)
                {
                    status = EffectStatus.WaitingToBeRemoved;
                }
                else
                {
                    alpha -= fadeRate;
                    color = new Color(color, alpha / 255);
                }
            }
        }

        public void Render(SpriteBatch batch)
        {
            // The origin is half the texture size, and the destination rectangle's position is
            // where that origin lands, so the texture is centred on Position. Adding PiOver2 turns
            // every effect a further quarter turn beyond rotation.
            batch.Draw(texture, new Rectangle((int)Position.X, (int)Position.Y, texture.Width, texture.Height), null, color, rotation + MathHelper.PiOver2,
                new Vector2(texture.Width / 2, texture.Height / 2), spriteEffects, 0);
        }

        /// <summary>
        /// This switches the effect to fading, which Update then carries out. Subclasses may
        /// override it.
        /// </summary>
        public virtual void SignalRemoval()
        {
            status = EffectStatus.Fading;
        }

        #endregion

        #region Accessors

        public EffectStatus Status
        {
            get { return status; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float LongestLength
        {
            // Gives 1.5 times the larger texture side; a 64×32 texture gives 96.
            get { return Math.Max(texture.Width, texture.Height) * 1.5f; }
        }

        public SpriteEffects SpriteEffects
        {
            get { return spriteEffects; }
            set { spriteEffects = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set
            {
                alpha = value;
                // The colour is rebuilt immediately, so a new alpha shows up on the next Render
                // without waiting for Update.
                this.color = new Color(this.color, alpha / 255);
            }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Color Color
        {
            // The incoming colour's own alpha is discarded and replaced by the stored alpha field.
            set { color = new Color(value, alpha / 255); }
            get { return color; }
        }

        #endregion
    }
}
