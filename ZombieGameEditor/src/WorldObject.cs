using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ZombieGameEditor
{
    /// <summary>
    /// A class to store the information of every objectwith bounds in the game.
    /// </summary>
    [Serializable]
    public abstract class WorldObject
    {
        #region Fields

        /// <summary>
        /// Animation delays are counted in frames at this rate; Update divides by it to turn them
        /// into seconds.
        /// </summary>
        const float FPS = 60f;

        /// <summary>
        /// refers to the number of frames in a row on the tileSheet.
        /// </summary>
        [ContentSerializer]
        private int NumFramesAcrossTileSheet = 15;

        /// <summary>
        /// hides every interactive object from the game in case its in an editor call or visible from a game call.
        /// </summary>
        [ContentSerializerIgnore]
        private bool visible;

        /// <summary>
        /// a list for each object (main character) the nodes he has been at to now.
        /// </summary>
        [ContentSerializer]
        private List<Node> nodes;

        /// <summary>
        /// modifier for all Interactiveobjects and Characters constantly effecting their delay in animation progression.
        /// </summary>
        [ContentSerializerIgnore]
        private float delayMod = 1;

        /// <summary>
        /// The rotation angle of this object in radians.
        /// </summary>
        [ContentSerializerIgnore]
        protected float rotation;

        /// <summary>
        /// The size of a single frame of this object on the tilesheet.
        /// </summary>
        [ContentSerializerIgnore]
        protected Vector2 frameSize;

        /// <summary>
        /// Measures the maximum length of one frame of the object. Can be used for circular collision detection.
        /// </summary>
        [ContentSerializerIgnore]
        private float circleRadius;

        /// <summary>
        /// Number of how often the current animation was played.
        /// </summary>
        [ContentSerializerIgnore]
        private int cycles = 0;

        /// <summary>
        /// A list of ids of how many frame a tilesheet has.
        /// </summary>
        [ContentSerializer]
        private List<int> frameIdsInTileSheet;

        /// <summary>
        /// A list of how many frames an object has.
        /// </summary>
        [ContentSerializer]
        private List<Frame> objectFrames;

        /// <summary>
        /// A list of all the shapes an object need for colliding with bounds objects.
        /// </summary>
        [ContentSerializer]
        protected List<ObjectShape> bounds;

        /// <summary>
        /// Which animation the current activity con bei changed to.
        /// </summary>
        [ContentSerializerIgnore]
        protected List<string> currentAnimationKey;

        /// <summary>
        /// The frame of the current animation that is drawn.
        /// </summary>
        [ContentSerializerIgnore]
        protected int currentFrameID;

        /// <summary>
        /// The center of an object that defines where the object lies in the world.
        /// </summary>
        [ContentSerializerIgnore]
        protected Vector2 center;

        /// <summary>
        /// The Type of the Object that own the bounds.
        /// </summary>
        [ContentSerializer]
        protected Type typeObject;

        /// <summary>
        /// In what map which object is placed.
        /// </summary>
        [ContentSerializerIgnore]
        protected Map map;

        /// <summary>
        /// Whether the source rectangle needs to be updated because the animation frame changed.
        /// </summary>
        [ContentSerializerIgnore]
        private bool AnimationChanged = true;

        /// <summary>
        /// Only animations to list
        /// </summary>
        [ContentSerializer]
        protected Dictionary<string, Animation> animations;

        /// <summary>
        /// name of each individuell object
        /// </summary>
        [ContentSerializer]
        protected string name;

        /// <summary>
        /// In case this object slides over the bounds of the map.
        /// </summary>
        [ContentSerializerIgnore]
        public bool Checked = false;
        #region drawValues

        /// <summary>
        /// The source rectangle of the current frame on the tilesheet.
        /// </summary>
        [ContentSerializerIgnore]
        private Rectangle currentSourceRect;

        /// <summary>
        /// The place where the object is rotated around.
        /// </summary>
        [ContentSerializerIgnore]
        private Vector2 rotationOrigin;
        
        /// <summary>
        /// If shown or if a can for example be worked on regarding different effects.
        /// </summary>
        [ContentSerializerIgnore]
        protected List<string> currentEffectAnimationKey;

        #endregion

        /// <summary>
        /// Only for charSheetCollisionDetection
        /// </summary>
        private static List<ObjectShape> collidingWith = new List<ObjectShape>(64);
        /// <summary>
        /// These lists are static and shared by every WorldObject; the list a collision check
        /// returns is overwritten by the next call on any object, so callers must use or copy it
        /// before checking again.
        /// </summary>
        private static List<ObjectShape> temp = new List<ObjectShape>(64);
        /// <summary>
        /// Shared scratch slot for the single-shape checks; like the lists above, it assumes calls
        /// are never made concurrently.
        /// </summary>
        private static ObjectShape collidingWithThis;

        #endregion

        #region Properties

        /// <summary>
        /// Calls the number of frames set in the farget tilesheet
        /// </summary>
        [ContentSerializerIgnore]
        public int NumberFramesAcrossTileSheet
        {
            get { return NumFramesAcrossTileSheet; }
        }

        /// <summary>
        /// Changes the field variables indivdually for Interactive Object != Character.
        /// </summary>
        [ContentSerializer]
        public Vector2 FrameSize
        {
            get { return frameSize; }
            set 
            { 
                frameSize = value;
                // Setting FrameSize through the property keeps circleRadius in step; writing the
                // frameSize field directly does not update it.
                SetCircleRadius(frameSize);
            }
        }

        /// <summary>
        /// modifies the animation progress based on the delayTime to be chnanged in all Animations. Necessary for Characters.
        /// </summary>
        [ContentSerializerIgnore]
        public float DelayMod
        {
            get { return delayMod; }
            set { delayMod = value; }
        }

        /// <summary>
        /// Outer radius of an object refering to the frameSize.
        /// </summary>
        [ContentSerializerIgnore]
        public float CircleRadius
        {
            get { return circleRadius; }
        }

        /// <summary>
        /// Setter needed to convert it into circelRadius.
        /// </summary>
        /// <param name="frameSize"></param>
        private void SetCircleRadius(Vector2 frameSize)
        {
           // The radius is half the frame's diagonal, so it reaches the corners: a 30 by 40 frame
           // gives a 15 by 20 half-vector and a radius of 25.
           Vector2 halfSize = new Vector2(frameSize.X / 2, frameSize.Y/2);
           circleRadius = halfSize.Length();
        }

        #endregion

        #region Constructor, Destructor, Copies and adding/deleting object parts.

        /// <summary>
        /// Creates a new instances of an interactive object to place on a map.
        /// </summary>
        /// <param name="map">The map where this interactive object will be in.</param>
        public WorldObject(Map map, Vector2 center)
        {


            // With a map, every shape added later is pushed into the map's grid; the editor
            // constructor leaves map null, so its shapes stay off the grid.
            this.map = map;
            this.center = center; 

            this.bounds = new List<ObjectShape>();
            this.frameIdsInTileSheet = new List<int>();
            this.objectFrames = new List<Frame>();

            this.animations = new Dictionary<string, Animation>();

            this.rotation = 0;

            this.nodes = new List<Node>();

        }

        /// <summary>
        /// Creates a new instance of an interactive object only to use in the editor.
        /// </summary>
        /// <param name="frameSize">The size of a single image to create in the world.</param>
        /// <param name="name">The name of the object to create.</param>
        public WorldObject(Vector2 frameSize, string name)
        {
            this.frameSize = frameSize;
            // The origin is the middle of the frame, as on a copy; a 64 by 32 frame gets (32,16).
            rotationOrigin = new Vector2(((int)frameSize.X / 2), ((int)frameSize.Y / 2));

            SetCircleRadius(this.frameSize);
            this.name = name;

            bounds = new List<ObjectShape>();
            frameIdsInTileSheet = new List<int>();
            objectFrames = new List<Frame>();

            animations = new SDictionary<string,Animation>();

            rotation = 0;

            nodes = new List<Node>();

        }

        /// <summary>
        /// Necessary for the content reader.
        /// </summary>
        public WorldObject()
        {
            // The content reader fills the serialized fields after this; fields marked
            // ContentSerializerIgnore, such as map, center and the current keys, keep their
            // defaults.
            rotation = 0;
        }

        /// <summary>
        /// Will make a copy of this interactive object.
        /// </summary>
        /// <param name="newWorldObject">The object where it will be copied in and where null will be copied.</param>
        /// <returns>With objects copy.</returns>
        public virtual WorldObject CopyWorldObject(WorldObject newWorldObject)
        {

            #region AddingAnimations

            // Animations are deep-copied and rebound to the new object, so advancing a slide on
            // the copy does not move the original.
            newWorldObject.animations = new Dictionary<string, Animation>();

            foreach (KeyValuePair<string, Animation> animation in animations)
            {
                newWorldObject.animations.Add(animation.Key, animation.Value.CopyThisAnimation(newWorldObject));
            }

            #endregion

            #region AddingBounds
            foreach (ObjectShape shape in bounds)
            {
                if (shape.ThisShapeType != Shape.ShapeType.circle)
                {

                    newWorldObject.AddBoundsShape(shape.ThisShapeType, shape.Vertecies);
                }
                else
                {
                    // As in the interactive copy, a circle is rebuilt from Vertecies[0] and
                    // Vertecies[4] only.
                    Vector2[] cVerteceis ={ shape.Vertecies[0], shape.Vertecies[4] };
                    newWorldObject.AddBoundsShape(shape.ThisShapeType, cVerteceis);
                }
            }

            #endregion

            // The copy begins with no current animation, so CurrentAnimation and Update fail on it
            // until AddAnimationToCurrentKeys is called.
            newWorldObject.currentAnimationKey = new List<string>();
            newWorldObject.currentEffectAnimationKey = currentEffectAnimationKey;
            newWorldObject.currentFrameID = currentFrameID;
            // The frame id list, frames and nodes are shared by reference, not copied, so adding
            // or removing a frame on either object affects both.
            newWorldObject.frameIdsInTileSheet = frameIdsInTileSheet;
            newWorldObject.frameSize = frameSize;
            // Integer division first: a 33 by 17 frame gives an origin of (16,8).
            newWorldObject.rotationOrigin = new Vector2(((int)frameSize.X / 2), ((int)frameSize.Y / 2));
            newWorldObject.SetCircleRadius(frameSize);
            newWorldObject.name = name;
            newWorldObject.nodes = nodes;
            // Set directly on the field, so this copy does not go through the FrameSize property;
            // circleRadius is set on the line above instead.
            newWorldObject.NumFramesAcrossTileSheet = NumFramesAcrossTileSheet;
            newWorldObject.objectFrames = objectFrames;
            newWorldObject.rotation = rotation;
            newWorldObject.typeObject = typeObject;

            return newWorldObject;
        }

        /// <summary>
        /// Add a new Frame toa  tilesheet.
        /// </summary>
        /// <param name="frame">The frame to add.</param>
        public void AddFrame(Frame frame)
        {
            // The id list and the frame list are appended together so their indices match one to
            // one.
            this.frameIdsInTileSheet.Add(frame.ID);
            this.objectFrames.Add(frame);
        }

       /// <summary>
       /// Removes a frame from a tile sheet.
       /// </summary>
       /// <param name="frame">The frame to remove.</param>
        public void RemoveFrame(Frame frame)
        {
            // List.Remove takes only the first matching id, so frames are assumed to have unique
            // IDs.
            this.frameIdsInTileSheet.Remove(frame.ID);
            this.objectFrames.Remove(frame);

            foreach (Animation animation in this.animations.Values)
            {
                animation.FrameOrder.RemoveAll(frameId => frameId == frame.ID);
            }

        }

        /// <summary>
        /// Stores every frame on a tilesheet for this object.
        /// </summary>
        [ContentSerializerIgnore]
        public List<Frame> FrameList
        {
            get { return objectFrames; }
        }

        #endregion

        #region Copy Information

        [ContentSerializerIgnore]
        public List<int> FrameIdsInTileSheet
        {
            get { return frameIdsInTileSheet; }
        }

        [ContentSerializerIgnore]
        public int CurrentFrameID
        {
            get { return currentFrameID; }
            set { currentFrameID = value; }
        }

        public void CopyFrameInformation(WorldObject original)
        {
            // These are shared references, not copies: both objects then advance the same
            // Animation instances.
            this.objectFrames = original.FrameList;
            this.currentFrameID = original.CurrentFrameID;
            this.animations = original.Animations;
            this.currentAnimationKey = original.currentAnimationKey;

            foreach (Animation animation in animations.Values)
            {
                // Each animation is rebound to this object, so the original's animations now point
                // here as well, because the dictionary is shared.
                animation.WObject = this;
            }

            // The check uses the runtime type name exactly, so a subclass of Item takes the other
            // path and keeps its bullet linked to the original.
            if( original.GetType().Name == "Item" &&  this.GetType().Name == "Item")
            {
                #region WeaponBUllet

                Item weapon = ((Item)original);
                // The bullet is the original's instance, and it now refers to this object as its
                // weapon.
                weapon.WeaponBullet.Weapon = (Item)this;

                #endregion
            }
        }

        #endregion
            
        #region Adding/Removing Objects from Animation List.

        /// <summary>
        /// To add a new slide to an cerain animation on a tile sheet.
        /// </summary>
        /// <param name="key">The animation to add a slide to.</param>
        public void AddSlide(string key)
        {
            // A new slide points at frame 0 until ChangeSlidesFrame gives it a real frame.
            this.animations[key].FrameOrder.Add(0);
        }

        /// <summary>
        /// Remove a certain slide from an animation.
        /// </summary>
        /// <param name="key">The animation to revome the slide from.</param>
        /// <param name="slideNum">The slide number (order number in the animation)</param>
        public void RemoveSlide(string key, int slideNum)
        {
            this.animations[key].FrameOrder.RemoveAt(slideNum);
        }

        /// <summary>
        /// Change a slide from an animation to another tilesheet frame.
        /// </summary>
        /// <param name="key">The animation in which the animation occurs.</param>
        /// <param name="slideNum">The number of the animation step (order number).</param>
        /// <param name="frameID">The alter IDnumber of the tilesheet frame.</param>
        public void ChangeSlidesFrame(string key, int slideNum, int frameID)
        {
            // An unknown key throws KeyNotFoundException, and a slideNum outside FrameOrder throws
            // ArgumentOutOfRangeException.
            this.animations[key].FrameOrder[slideNum] = frameID;
        }

        /// <summary>
        /// Stores every animation for this object.
        /// </summary>
        [ContentSerializerIgnore]
        public Dictionary<string, Animation> Animations
        {
            get { return animations; }
        }

        #endregion

        #region Animation Sheet

        /// <summary>
        /// Selects the right animation of an object on the tilesheet.
        /// </summary>
        /// <param name="sourceRect">Selects the right rectangle on the tilesheet.</param>
        /// <param name="origin">REgulates the rotation of the animation.</param>
        public void FindActivityAnimation( ref Rectangle sourceRect, ref Vector2 origin)
        {
            // The source rectangle is only recalculated after the frame has changed, so repeated
            // draw calls on the same frame reuse the cached value.
            if (AnimationChanged)
            {
                UpdateSourceRect();
            }

            sourceRect = currentSourceRect;
            origin = rotationOrigin;
        }

        /// <summary>
        /// Adds animation to the list of currently played animations based on a name from the animation list.
        /// </summary>
        /// <param name="animationName">the name of theanimation to run.</param>
        public void AddAnimationToCurrentKeys(string animationName)
        {

            #region AnimationFinished/Change

            // When nothing is playing yet there is no previous animation to reset, and
            // CurrentAnimation would throw on an empty list.
            if (currentAnimationKey.Count > 0)
            {
                // Asking for the animation that is already playing keeps its slide and delay
                // counter, so it carries on instead of restarting.
                if (currentAnimationKey[0] != animationName)
                {
                    #region backtoBeginning

                    // when the animation changes, the current frame goes back to zero.
                    currentFrameID = 0;

                    #endregion

                    #region DelayCounterReset

                    // The reset is applied to the outgoing animation, so the next time it is
                    // played it starts from its first slide.
                    Animations[CurrentAnimation].DelayCounter = 0;

                    #endregion 
                    
                    #region BacktoZeroWhenChange*

                    animations[CurrentAnimation].CurrentSlide = 0;

                    #endregion

                }
            }         
            #endregion

            // The list is cleared before the new key is added, so at most one key is ever current.
            currentAnimationKey.Clear();
            currentAnimationKey.Add(animationName);
            // The cycle count starts again for each requested animation, even when the same name
            // is requested again.
            cycles = 0;

            #region ManagePriority

            // With only one key in the list this loop never runs.
            for (int i = currentAnimationKey.Count - 1; i > 0; i--)
            {
                if (animations[currentAnimationKey[i - 1]].Priority <= animations[currentAnimationKey[i]].Priority)
                {
                    animations[currentAnimationKey[0]].CurrentSlide = 0;

                    // if a key is being added with an equal priority, it will replace the more recent added animation
                    animations.Remove(currentAnimationKey[i - 1]);
                }
            }
            #endregion

            // The source rectangle is rebuilt on the next Update or FindActivityAnimation call.
            AnimationChanged = true;
        }

        /// <summary>
        /// Updates the animation counter for the next animation on the tilesheet.
        /// </summary>
        /// <param name="elapsedSeconds"></param>
        public void Update(float elapsedSeconds)
        {
            // Delay is in frames at 60 per second; with Delay 6 and DelayMod 1 a slide advances
            // once more than 0.1 s has built up. A larger DelayMod shortens the wait.
            if (animations[currentAnimationKey[0]].DelayCounter > animations[currentAnimationKey[0]].Delay / DelayMod / FPS)
            {
                animations[currentAnimationKey[0]].CurrentSlide += 1;
                animations[currentAnimationKey[0]].DelayCounter = 0;
                AnimationChanged = true;
            }

            // When the slide runs past the last entry it wraps to 0. An animation with an empty
            // FrameOrder still fails on the index lookup below.
            if (animations[currentAnimationKey[0]].CurrentSlide >= animations[currentAnimationKey[0]].FrameOrder.Count)
            {
                animations[currentAnimationKey[0]].CurrentSlide = 0;

                // Only animations with a positive effective delay count cycles; a zero delay wraps
                // without counting.
                if (animations[currentAnimationKey[0]].Delay*delayMod > 0)
                {
                    cycles++;

                    // The counter wraps after 2000 to keep it bounded, so Cycles is only
                    // meaningful for counts up to that limit.
                    if (cycles > 2000)
                    {
                        cycles = 0;
                    }//removing a counter for it.
                }

                AnimationChanged = true;
            }

            // currentFrameID holds a frame ID here; UpdateSourceRect then replaces it with that
            // frame's index in objectFrames.
            currentFrameID = animations[currentAnimationKey[0]].FrameOrder[animations[currentAnimationKey[0]].CurrentSlide];
            // Time is added after the frame is chosen, so the first call on a fresh slide only
            // starts its delay count.
            animations[currentAnimationKey[0]].DelayCounter += elapsedSeconds;

            if (AnimationChanged)
            {
                UpdateSourceRect();
                AnimationChanged = false;
            }
        }

        /// <summary>
        /// defines the frame of the right sourceRect on the tilesheet.
        /// </summary>
        public void UpdateSourceRect()
        {
            // Source rectangles are laid out in a single row; NumFramesAcrossTileSheet is not used
            // here, so frames never wrap onto a second row.
            currentSourceRect = new Rectangle(0, 0, (int)frameSize.X, (int)frameSize.Y);

            // With no match, the raw ID is used as the column.
            for (int i = 0; i < objectFrames.Count; i++)
            {
                if (currentFrameID == objectFrames[i].ID)
                {
                    currentFrameID = i;
                    break;
                }
            }

            // Example: a 32 wide frame at index 3 starts at x = 96 on the sheet.
            currentSourceRect.X = (int)frameSize.X * currentFrameID;
        }

        #endregion

        #region Bounds

        /// <summary>
        /// Adds a bounds shape to this interactive object.
        /// </summary>
        /// <param name="type">The type of shape to add.</param>
        /// <param name="vertecies">The vertecies of that shape</param>
        public void AddBoundsShape(Shape.ShapeType type, Vector2[] vertecies)
        {
            if (type != Shape.ShapeType.circle)
            {
                vertecies = Shape.OrderVertecies(vertecies);
            }

            // Registration in the map grid depends only on whether map is set when the shape is
            // added; setting a map later does not register shapes that already exist.
            if (this.map != null)
            {
                this.bounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.bounds, this.map, this));
            }//In the case, that a worldObject was placed on the map, the shapes are pushed to the map's grid.

            else
            {
                this.bounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.bounds, this));
            }//In the case, that a worldObject wasn't placed on the map, the shapes are not pushed to the map's grid.

        }

        /// <summary>
        /// Adds a bounds shape to this interactive object.
        /// </summary>
        /// <param name="type">The type of shape to add.</param>
        /// <param name="vertecies">The vertecies of that shape</param>
        /// <param name="color">The color of that shape.</param>
        public void AddBoundsShape(Shape.ShapeType type, Vector2[] vertecies, Color color)
        {
            if (type != Shape.ShapeType.circle)
            {
                vertecies = Shape.OrderVertecies(vertecies);
            }

            if (this.map != null)
            {
                this.bounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.bounds, color, this.map, this));
            }//In the case, that a worldObject was placed on the map, the shapes are pushed to the map's grid.

            else
            {
                this.bounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.bounds, color, this));
            }//In the case, that a worldObject wasn't placed on the map, the shapes are not pushed to the map's grid.

        }

        /// <summary>
        /// Removes a certain bounds shape from the list of shapes. (Changes the list dynamically).
        /// </summary>
        /// <param name="shape">The collisionbox shape to remove from a character.</param>
        public void RemoveBoundsShape(ObjectShape shape)
        {
            // A shape of an object placed on the map also leaves the map's grid cells, since
            // Destroy only reaches the shapes still in the list.
            if (this.map != null)
            {
                shape.RemoveFromCells();
            }
            this.bounds.Remove(shape);
        }

        /// <summary>
        /// To remove these objects shapes from the game.
        /// </summary>
        public virtual void Destroy()
        {
            // The shapes stay in the bounds list, so the object can still be read after it has
            // been destroyed.
            for (int i = 0; i < this.bounds.Count; i++)//removes all shapes from its original position.
            {
                this.bounds[i].RemoveFromCells();
            }
        }

        /// <summary>
        /// stores every bounds shape with its attributes of this worldOBject in an order hwere each index value has an animation of that certain object.
        /// </summary>
        [ContentSerializerIgnore]
        public List<ObjectShape> Bounds
        {
            get { return bounds; }
        }

        #endregion

        #region This World Object

        /// <summary>
        /// Stores the map thhis world object lies on.
        /// </summary>
        [ContentSerializerIgnore]
        public Map Map
        {
            get { return map; }
        }

        /// <summary>
        /// Stores the center (x,y) location of this object based on the tilesheet.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Center
        {
            get { return center; }
        }

        /// <summary>
        /// To move this Obejct to another location.
        /// </summary>
        /// <param name="newCenter"></param>
        public virtual void MoveTo(Vector2 newCenter)
        {
            // Only bounds follow the centre here; the interactive bounds of an InteractiveObject
            // are not moved by this method.
            center = newCenter;

            for (int i = 0; i < bounds.Count; i++)
            {
                bounds[i].MoveTo(newCenter);
            }

        }

        /// <summary>
        /// to rotate a worldobjects shape o its bounds around the center for manual collision detection an picking.
        /// </summary>
        /// <param name="rot">The angle to rotate this world object in radian.</param>
        public virtual void Rotate(float rot)
        {
            for (int i = 0; i < bounds.Count; i++)
            {
                // The shapes are turned by the change rot, not set to an absolute angle, so the
                // stored rotation must be kept in step below.
                bounds[i].RotateRadians(rot);
            }

            // Goes through the wrapping setter so the stored angle stays within the range 0 to 2π.
            RotationSetter = rotation + rot;
        }

        /// <summary>
        /// only to set the rotation of these worldObjects.
        /// </summary>
        [ContentSerializerIgnore]
        protected float RotationSetter
        {
            set
            {
                rotation = value;
                // Loops wrap any size of value; an angle of -π/2 is stored as 3π/2. An infinite or
                // NaN input would loop forever or be kept unchanged.
                while (rotation < 0)
                {
                    rotation += (float)(2 * Math.PI);
                }

                // Exactly 2π is kept as it is rather than wrapped to 0.
                while (rotation > (float)(2 * Math.PI))
                {
                    rotation -= (float)(2 * Math.PI);
                }
            }
        }

        /// <summary>
        /// readsonly to get the angle of thios WorldObject Character.
        /// </summary>
        [ContentSerializerIgnore]
        public float Rotation
        {
            get { return rotation; }
        }

        /// <summary>
        /// See whether or not this bounds shape collides with another bounds shape in the bounds list of a worldObject based on an angle to rotate the bounds shape around.
        /// </summary>
        /// <param name="rot">The angle to rotate the shape by.</param>
        /// <returns>A list off all bounds collision objects.</returns>
        public List<ObjectShape> CheckBoundsCollisionRot(float rot)
        {
            // The returned list is the shared static one and is cleared again by the next check on
            // any object.
            collidingWith.Clear();
            temp.Clear();
            // Check all of my shapes
            for (int i = 0; i < bounds.Count; i++)
            {
                // Test my bounds shape with the other World Object
                temp = bounds[i].CheckCollisionRot(rot);
                // Now process the returning list. We have to filter out any duplicates.
                for (int x = 0; x < temp.Count; x++)
                {
                    // If Teset Flag is false then its not in the list yet.
                    if (temp[x].TestedByWorldObject == false)
                    {
                        // Add to the true return list and set test flag.
                        collidingWith.Add(temp[x]);
                        // The flag lives on the hit shape itself, so a shape found by two of this
                        // object's bounds is listed only once.
                        temp[x].TestedByWorldObject = true;
                    }
                }
            }
            // Reset the Test Flag
            for (int x = 0; x < collidingWith.Count; x++)
            {
                collidingWith[x].TestedByWorldObject = false;
            }
            return collidingWith;
        }

        /// <summary>
        /// In order to calculate whether a collision shape of a character collides with a shape of another bounds shape in the world.
        /// </summary>
        /// <param name="testCenter">The center from which the shape should be tested.</param>
        /// <returns>A list of all shapes that collide with each other.</returns>
        public List<ObjectShape> CheckBoundsCollision(Vector2 testCenter)
        {
            // Same deduplication and shared-list rules as CheckBoundsCollisionRot, but the test is
            // made at testCenter instead of at a rotation.
            collidingWith.Clear();
            temp.Clear();
            // Check all of my shapes
            for (int i = 0; i < bounds.Count; i++)
            {
                // Test my bounds shape with the other World Object
                temp = bounds[i].CheckCollision(testCenter);
                // Now process the returning list. We have to filter out any duplicates.
                for (int x = 0; x < temp.Count; x++)
                {
                    // If Teset Flag is false then its not in the list yet.
                    if (temp[x].TestedByWorldObject == false)
                    {
                        // Add to the true return list and set test flag.
                        collidingWith.Add(temp[x]);
                        temp[x].TestedByWorldObject = true;
                    }
                }
            }
            // Reset the Test Flag
            for (int x = 0; x < collidingWith.Count; x++)
            {
                collidingWith[x].TestedByWorldObject = false;
            }
            return collidingWith;
        }

        /// <summary>
        /// Check for collosion based on a returned object.
        /// </summary>
        /// <param name="testCenter">the center of the shape to test.</param>
        /// <returns>Just that object it collides with.</returns>
        public ObjectShape CheckBoundsCollisionSingle(Vector2 testCenter)
        {
            collidingWithThis = null;
            // Check all of my shapes
            // Test my bounds shape with the other World Object
            for (int i = 0; i < bounds.Count && collidingWithThis == null; i++)
            {
                // Stops at the first bound that hits anything, so the result depends on the order
                // of the bounds and is null when nothing collides.
                collidingWithThis = bounds[i].CheckCollisionSingle(testCenter);
            }

            return collidingWithThis;
        }

        /// <summary>
        /// Check for collosion based on a returned object but rotates the mapChipShape.
        /// </summary>
        /// <param name="rot">the rotation of the shape to test.</param>
        /// <returns>Just that object it collides with.</returns>
        public ObjectShape CheckBoundsCollisionRotSingle(float rot)
        {
            collidingWithThis = null;
            // Check all of my shapes
            for (int i = 0; i < bounds.Count && collidingWithThis == null; i++)
            {
                // Test my bounds shape with the other World Object
                collidingWithThis = bounds[i].CheckCollisionRotSingle(rot);
            }

            // Returns null when no bound hits anything at the given rotation.
            return collidingWithThis;
        }

        #endregion

        #region A Star Algorithmn

        /// <summary>
        /// Stores waypoints a main character has visited.
        /// </summary>
        [ContentSerializerIgnore]
        public List<Node> Nodes
        {
            get { return nodes; }
            // The list is shared by reference, as it is in CopyWorldObject.
            set {nodes = value; }
        }

        #endregion

        #region Animation Inspector

        /// <summary>
        /// Checks how many cycles an animation has ran.
        /// </summary>
        [ContentSerializerIgnore]
        public int Cycles
        {
            get { return cycles; }
        }

        /// <summary>
        /// Stores the name of the object.
        /// </summary>
        [ContentSerializerIgnore]
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Checks for the current animation which is on top of the dictionary and played.
        /// </summary>
        [ContentSerializerIgnore]
        public string CurrentAnimation
        {
            // Throws when no animation has been added yet, for example on a fresh copy.
            get { return currentAnimationKey[0]; }
        }

        #endregion

        #region rendering

        /// <summary>
        /// hides every interactive object from the game in case its in an editor call or visible from a game call.
        /// </summary>
        [ContentSerializerIgnore]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        #endregion
        
        #region Objecttypes

        /// <summary>
        /// Sees wheter it is a Main character or an interactive Object to create different collisions.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// when its a regular bounds object.
            /// </summary>
            barrier,

            /// <summary>
            /// When its the main character.
            /// </summary>
            character,

            /// <summary>
            /// When its objects like doors that needs to be pressed or switches to active.
            /// </summary>
            interactiveObjectBounds,

            /// <summary>
            /// When its an is an interactive object e.g. doors that can be passed.
            /// </summary>
            interactivesBounds,

            /// <summary>
            /// When its an item from the inventory.
            /// </summary>
            item,
        }

        #endregion
    }
}
