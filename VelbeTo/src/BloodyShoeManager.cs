using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// Bloody footprints of one player. Stepping on a body soaks the shoes; while the player walks
    /// a print is left, left and right foot in turn, each one fainter and a little later than the
    /// last, until the blood has worn off.
    /// </summary>
    public class BloodyShoeManager
    {
        #region Constants
        /// <summary>
        /// Milliseconds between prints with fresh blood; it doubles as the blood wears off.
        /// </summary>
        private const float stepTime = 250f;
        /// <summary>
        /// Blood lost per print, so fresh shoes leave twenty prints.
        /// </summary>
        private const float bloodPerStep = 0.05f;
        /// <summary>
        /// How far each print is set to the side of the player's centre.
        /// </summary>
        private const float footOffset = 10f;
        #endregion

        #region Fields
        private EffectManager effectManager;
        private PlayerInstance player;
        private bool walking;
        private bool leftFoot = true;
        // Blood on the shoes, 1 fresh to 0 clean
        private float blood;
        private float timeSinceLastStep;
        #endregion

        public BloodyShoeManager(EffectManager effectManager)
        {
            this.effectManager = effectManager;
        }

        public void SetPlayer(PlayerInstance player)
        {
            this.player = player;
        }

        public void StartWalking()
        {
            walking = true;
        }

        public void StopWalking()
        {
            walking = false;
        }

        /// <summary>
        /// Called every frame the player stands on a body.
        /// </summary>
        public void SteppedInBlood()
        {
            blood = 1f;
        }

        public void Update(GameTime gameTime)
        {
            if (!walking || blood <= 0)
                return;

            timeSinceLastStep += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (timeSinceLastStep < stepTime * (2f - blood))
                return;
            timeSinceLastStep = 0;

            // The rotation is the way the player walks, in screen space (Y down), so the player's
            // right side is the rotation turned a quarter clockwise.
            float rotation = player.Character.Rotation;
            Vector2 right = new Vector2(-(float)Math.Sin(rotation), (float)Math.Cos(rotation)) * footOffset;

            // The texture is a left shoe; the right print is its mirror image.
            Effect print = new Effect(leftFoot ? player.Position - right : player.Position + right,
                Game1.DataManager.GameBloodyLeftShoe, rotation);
            if (!leftFoot)
                print.SpriteEffects = SpriteEffects.FlipHorizontally;
            print.Alpha = 255 * blood;
            effectManager.AddBloodyFeet(print);

            leftFoot = !leftFoot;
            blood -= bloodPerStep;
        }
    }
}
