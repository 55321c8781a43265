/*
 * Prepares the graphics device for drawing a light map; LoadContent must supply the device before
 * DrawLightMap runs.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework;


namespace VelbeTo
{
    public class ShadowManager
    {
        private Color ambientLight = new Color(0, 0, 0);
        private List<Light> lights = new List<Light>();
        private GraphicsDevice device;

        public ShadowManager()
        {
            


        }

        public void LoadContent(GraphicsDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// Main draw method.
        /// </summary>
        public void DrawLightMap()
        {
            //Time to draw
            device.Clear (ambientLight);

		    // Turn on alpha writes
            BlendState blendState = new BlendState { ColorWriteChannels = ColorWriteChannels.Alpha };

		    device.RasterizerState = RasterizerState.CullNone;
            // With source One and destination Zero, whatever is drawn next replaces the existing
            // alpha instead of blending with it, and the write mask set above leaves RGB
            // untouched.
            blendState.ColorDestinationBlend = blendState.AlphaDestinationBlend = Blend.Zero;
            blendState.ColorSourceBlend = blendState.AlphaSourceBlend = Blend.One;
            device.BlendState = blendState;

        }



    }
}
