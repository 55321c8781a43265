/*
 * Holds per-object animation state plus a minimal frame record for the content pipeline. An
 * Animation carries an ID, a priority, a stop-activity flag, an ordered list of frame indices, a
 * display delay and a running delay counter. It also keeps a reference to the world object it
 * belongs to. CopyThisAnimation rebinds an animation to another world object while carrying over
 * its playback position and timing. Frame only wraps an integer ID.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [System.Serializable]
    public class Animation
    {
        [ContentSerializerIgnore]
        private int currentSlide;
        [ContentSerializer]
        private string iD;
        [ContentSerializer]
        private int priority;
        [ContentSerializer]
        private bool stopActivity;
        [ContentSerializer]
        private int delay;                      //a predefined amount and how long we can see the frame for, in milliseconds
        [ContentSerializer]
        private float delayCounter;             //a counter for how long we have seen this frame so far, in milliseconds
        [ContentSerializerIgnore]
        private List<int> frameOrder;
        /// <summary>
        /// SharedResource makes the serializer write the owning object once and refer to it here,
        /// rather than nesting it inline, so the owner and its animations can point at each other.
        /// </summary>
        [ContentSerializer(SharedResource = true)]
        private WorldObject wObject;
        [ContentSerializerIgnore]
        private string soundEffect;

        /// <summary>
        /// frameOrder starts as an empty list; currentSlide, delay and delayCounter start at 0 and
        /// soundEffect at null.
        /// </summary>
        public Animation(string iD, WorldObject wObject, int priority, bool stopActivity)
        {
            this.frameOrder = new List<int>();
            this.wObject = wObject;
            this.iD = iD;
            this.priority = priority;
            this.stopActivity = stopActivity;
        }

        /// <summary>
        /// This constructor leaves frameOrder null until something assigns it.
        /// </summary>
        public Animation()
        { }

        /// <summary>
        /// The copy points at objectToCopyTo but shares this animation's frameOrder list instance,
        /// so adding or removing frames through either one changes both.
        /// </summary>
        public Animation CopyThisAnimation(WorldObject objectToCopyTo)
        {
            Animation copy = new Animation(this.ID, objectToCopyTo, this.Priority,this.stopActivity);
            copy.currentSlide = this.currentSlide;
            copy.frameOrder = this.frameOrder;
            copy.soundEffect = this.soundEffect;
            copy.stopActivity = this.stopActivity;
            copy.delayCounter = this.delayCounter;
            copy.delay = this.delay;
            return copy;
        }

        [ContentSerializerIgnore]
        public string ID
        {
            get { return iD; }
        }

        public int CurrentSlide
        {
            get { return currentSlide; }
            set { currentSlide = value; }
        }

        public List<int> FrameOrder
        {
            get { return frameOrder; }
            set { frameOrder = value; }
        }
        [ContentSerializerIgnore]
        public int Priority
        {
            get { return priority; }
        }

        [ContentSerializerIgnore]
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        [ContentSerializerIgnore]
        public float DelayCounter
        {
            get { return delayCounter; }
            set { delayCounter = value; }
        }

        /// <summary>
        /// SoundEffect is serialized through this property, while its backing field is excluded.
        /// </summary>
        [ContentSerializer]
        public string SoundEffect
        {
            get { return soundEffect; }
            set { soundEffect = value; }
        }
        [ContentSerializerIgnore]
        public bool StopAtivity
        {
            get { return stopActivity; }
        }
        /// <summary>
        /// WObject is write-only: it lets the owner be rebound without exposing it.
        /// </summary>
        [ContentSerializerIgnore]
        public WorldObject WObject
        {
            set { this.wObject = value; }
        }
    }


    

    /// <summary>
    /// Frame holds nothing but the serialized integer ID given to its constructor.
    /// </summary>
    [System.Serializable]
    public class Frame
    {
        [ContentSerializer]
        private int iD;

        public Frame(int ID)
        {
            this.iD = ID;
        }

        public Frame()
        { }

        [ContentSerializerIgnore]
        public int ID
        {
            get { return this.iD; }
        }
    }
}
