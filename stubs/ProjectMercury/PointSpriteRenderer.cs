// Stand-in for ProjectMercury.Renderers.PointSpriteRenderer (Mercury Particle Engine 3.x, outside
// code that can't be had). Point sprites exist in neither XNA 4 nor MonoGame, so it draws the
// particles with a SpriteBatch and loads no shader.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public sealed class PointSpriteRenderer
    {
        SpriteBatch spriteBatch;

        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        /// <summary>
        /// The point sprite shader's asset name; unused, as there is no such shader here.
        /// </summary>
        public string ShaderContentPath;

        public void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        /// <summary>
        /// Draws the effect's live particles under the transform.
        /// </summary>
        public void RenderEffect(ParticleEffect effect, ref Matrix transform)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, transform);
            foreach (Emitter emitter in effect)
                emitter.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
