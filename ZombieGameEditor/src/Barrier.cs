/*
 * Describes a static obstacle in the map. It carries flags for being a map boundary, being drawn
 * overhead and being destructible, plus a life value. Both non-default constructors tag the object
 * as Type.barrier, but only the full one registers the Stand and Destroy animations.
 * CopyWorldObject runs the base copy first, then fills the barrier fields on the returned object
 * and puts Stand into its current animation keys.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [System.Serializable]
    public class Barrier : WorldObject
    {
        public enum BarrierAnimation { Stand, Destroy };
        [ContentSerializer]
        private bool mapBoundry;
        [ContentSerializer]
        private bool overhead;
        [ContentSerializer]
        private bool distructable;
        [ContentSerializer]
        private int life;

        /// <summary>
        /// Sets only the type tag: all three flags stay false, life stays 0 and no animations are
        /// added.
        /// </summary>
        public Barrier(Vector2 center, Map map)
            : base(map, center)
        {
            typeObject = Type.barrier;
        }

        /// <summary>
        /// Life is stored as given and is not checked against distructable, so a barrier that
        /// cannot be destroyed may still carry a life value.
        /// </summary>
        public Barrier(bool mapBoundry, bool overhead, Vector2 frameSize, string name, bool distructable, int life)
            : base(frameSize, name)
        {
            this.overhead = overhead;
            this.mapBoundry = mapBoundry;
            typeObject = Type.barrier;
            this.distructable = distructable;
            this.life = life;
            this.CreateAnimations();
        }

        public Barrier()
        { }

        /// <summary>
        /// The base copy runs first and its result is cast to Barrier, so the object passed in must
        /// be a Barrier or the cast throws; the copy then starts with Stand added to its current
        /// animation keys.
        /// </summary>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            Barrier copiedBarrier = (Barrier)base.CopyWorldObject(newWorldObject);
            copiedBarrier.distructable = distructable;
            copiedBarrier.life = life;
            copiedBarrier.mapBoundry = mapBoundry;
            copiedBarrier.overhead = overhead;
            copiedBarrier.AddAnimationToCurrentKeys(Barrier.AnimationName(BarrierAnimation.Stand));
            return copiedBarrier;
        }

        /// <summary>
        /// Stand has priority 1 and Destroy priority 2; neither stops the owner's activity.
        /// </summary>
        private void CreateAnimations()
        {
            this.animations.Add(Barrier.AnimationName(BarrierAnimation.Stand), new Animation(Barrier.AnimationName(BarrierAnimation.Stand),this,1, false));
            this.animations.Add(Barrier.AnimationName(BarrierAnimation.Destroy), new Animation(Barrier.AnimationName(BarrierAnimation.Destroy),this,2,false));
        }

        /// <summary>
        /// Each named member maps to its own name; any other value falls through to an empty
        /// string.
        /// </summary>
        public static string AnimationName(BarrierAnimation activity)
        {
            string animationName = "";
            switch (activity)
            {
                case BarrierAnimation.Stand:
                    animationName = "Stand";
                    break;
                case BarrierAnimation.Destroy:
                    animationName = "Destroy";
                    break;
            }
            return animationName;
        }
        [ContentSerializerIgnore]
        public bool MapBoundry
        {
            get { return mapBoundry; }
        }

        [ContentSerializerIgnore]
        public bool Overhead
        {
            get { return overhead; }
        }

        [ContentSerializerIgnore]
        public bool Distructable
        {
            get { return distructable; }
        }

        [ContentSerializerIgnore]
        public int Life
        {
            get { return life; }
        }

    }
}
