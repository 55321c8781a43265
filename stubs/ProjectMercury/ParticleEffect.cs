// Stand-in for ProjectMercury.ParticleEffect (Mercury Particle Engine 3.x, outside code that can't
// be had): a named list of emitters, loaded as XML content, that releases, ages and fades
// particles.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    public class ParticleEffect : List<Emitter>
    {
        public string Name { get; set; }

        /// <summary>
        /// Makes room for each emitter's particles.
        /// </summary>
        public void Initialise()
        {
            foreach (Emitter emitter in this)
                emitter.Initialise();
        }

        /// <summary>
        /// Loads each emitter's particle texture.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            foreach (Emitter emitter in this)
                emitter.LoadContent(content);
        }

        /// <summary>
        /// Releases particles at the position.
        /// </summary>
        public void Trigger(Vector2 position)
        {
            foreach (Emitter emitter in this)
                emitter.Trigger(position);
        }

        /// <summary>
        /// Ages, moves and fades the live particles.
        /// </summary>
        public void Update(float seconds)
        {
            foreach (Emitter emitter in this)
                emitter.Update(seconds);
        }
    }
}
