/*
 * Lets a plain world object act where a brain is expected. It has no AI instance, so it passes
 * null to the base, and it holds the wrapped object in SourceWorldObject.
 */
using Microsoft.Xna.Framework;
using ZombieGameEditor;

namespace VelbeTo
{
    public class WorldObjectBrain : AiBrain
    {
        private WorldObject sourceWorldObject;
        public WorldObjectBrain(PlayerManager playerManager)
            : base(null, playerManager)
        {
        }
        #region accessors and mutators

        public WorldObject SourceWorldObject
        {
            get
            {
                return sourceWorldObject;
            }
            set
            {
                sourceWorldObject = value;
            }
        }
        #endregion
    }
}
