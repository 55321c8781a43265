/*
 * Wraps a single WorldObject as a shared resource, so serialized references can point at one
 * object instead of separate copies.
 */
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [System.Serializable]
    public class SWorldObject
    {
        [ContentSerializer(SharedResource = true)]
        private WorldObject wObject;

        public SWorldObject(WorldObject objectToSerilize)
        {
            this.wObject = objectToSerilize;
        }

        public SWorldObject(){}

        [ContentSerializerIgnore]
        public WorldObject WObject
        {
            get { return wObject; }
            set { wObject = value; }
        }

    }
}
