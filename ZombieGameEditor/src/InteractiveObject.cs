using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ZombieGameEditor
{
    /// <summary>
    /// A class to store the information of every interactive object in the game.
    /// </summary>
    [Serializable]
    public abstract class InteractiveObject : WorldObject
    {
        #region Enum

        /// <summary>
        /// An enum for the possible animations an interacitive object can make.
        /// </summary>
        public enum ObjectAnimation
        {
            /// <summary>
            /// When no input.
            /// </summary>
            Waiting,
            /// <summary>
            /// When the trigger beginns to be activated.
            /// </summary>
            Starting,
            /// <summary>
            /// when the object is activated.
            /// </summary>
            Triggering,
            /// <summary>
            /// when the main characters is standing nearby.
            /// </summary>
            Stand,
            /// <summary>
            /// when the main character wants to walk over the interactive object.
            /// </summary>
            Walk,
            /// <summary>
            /// If its a weapon object, the throwing animation.
            /// </summary>
            Throw,
            /// <summary>
            /// If its a weapon object, the firing animation.
            /// </summary>
            Fire
        }

        #endregion

        #region Fields

        /// <summary>
        /// the collision bounds for all interactive objects.
        /// </summary>
        [ContentSerializer]
        List<ObjectShape> interactiveBounds;

        /// <summary>
        /// The kind of the interactive object.
        /// </summary>
        [ContentSerializer]
        interactiveObjectType interactiveType;

        #endregion

        #region Properties

        /// <summary>
        /// Refers to the type of this interactive object.
        /// </summary>
        [ContentSerializerIgnore]
        public interactiveObjectType InteractiveType
        {
            get { return interactiveType; }
        }

        #endregion

        /// <summary>
        /// Creates a new instances of an interactive object.
        /// </summary>
        /// <param name="center">The center of this object in the world.</param>
        /// <param name="map">The map where this interactive object will be in.</param>
        public InteractiveObject(Vector2 center, Map map) : base(map, center) 
        {
            // Every interactive object starts tagged as interactiveObjectBounds; subclasses such
            // as Container and Button overwrite this with item after the base constructor has run.
            this.typeObject = Type.interactiveObjectBounds;
            // The list is created empty here, so adding a shape never has to check for null; the
            // parameterless content-reader constructor skips this and relies on deserialization to
            // fill the field.
            this.interactiveBounds = new List<ObjectShape>();
        }

        /// <summary>
        /// Creates a new instance of an interactive object only for testing.
        /// </summary>
        /// <param name="frameSize">Size of a single frame to test in the world.</param>
        /// <param name="name">Name of this interactive object.</param>
        /// <param name="interactiveType">The type of this interactive object.</param>
        public InteractiveObject(Vector2 frameSize, string name, interactiveObjectType interactiveType)
            : base(frameSize, name) 
        {
            // Same tag as the map constructor; the editor path must agree with it so that copies
            // and saved objects carry one consistent type.
            this.typeObject = Type.interactiveObjectBounds;
            this.interactiveBounds = new List<ObjectShape>();
            // interactiveType is set before any subclass calls CreateAnimations, which reads it to
            // decide whether the weapon animations are added.
            this.interactiveType = interactiveType;

        }

        /// <summary>
        /// Necessary for the content reader.
        /// </summary>
        public InteractiveObject()
        {
        }

        /// <summary>
        /// Will make a copy of this interactive object.
        /// </summary>
        /// <param name="newWorldObject">The object where it will be copied in and where null will be copied.</param>
        /// <returns>With objects copy.</returns>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            // The base copy runs first, so animations and ordinary bounds already exist on the
            // target before the interactive shapes are rebuilt on it.
            InteractiveObject newInteractiveObject = (InteractiveObject)base.CopyWorldObject(newWorldObject);

            // Shapes are rebuilt rather than shared, so each copy owns its own ObjectShape
            // instances and can register them with its own map.
            foreach (ObjectShape shape in interactiveBounds)
            {
                if (shape.ThisShapeType != Shape.ShapeType.circle)
                {
                    newInteractiveObject.AddInteractiveBoundsShape(shape.ThisShapeType, shape.Vertecies);
                }
                else
                {
                    // A circle is stored with more vertices than it is given; the rebuild passes
                    // only Vertecies[0] and Vertecies[4], the two points AddInteractiveBoundsShape
                    // expects for a circle.
                    Vector2[] cVerteceis = { shape.Vertecies[0], shape.Vertecies[4] };
                    newInteractiveObject.AddInteractiveBoundsShape(shape.ThisShapeType, cVerteceis);
                }
            }

            // The interactive type is copied last; the base copy leaves it untouched, so without
            // this line it would keep the target's existing value.
            newInteractiveObject.interactiveType = this.interactiveType;

            return newInteractiveObject;
        }

        /// <summary>
        /// Create common animations
        /// </summary>
        protected internal void CreateAnimations()
        {
            // Every interactive object gets Waiting, Starting and Triggering; the third argument
            // is the priority AddAnimationToCurrentKeys compares when keys compete.
            this.animations.Add(AnimationName(ObjectAnimation.Waiting), new Animation(AnimationName(ObjectAnimation.Waiting), this, 1, false));
            this.animations.Add(AnimationName(ObjectAnimation.Starting), new Animation(AnimationName(ObjectAnimation.Starting), this, 2, false));
            this.animations.Add(AnimationName(ObjectAnimation.Triggering), new Animation(AnimationName(ObjectAnimation.Triggering), this, 2, false));

            // Only weapons get the four extra animations, so asking a consumable or summon for
            // "Fire" throws KeyNotFoundException from the dictionary.
            if (interactiveType == interactiveObjectType.Weapon)
            {
                // Each key is added once; calling CreateAnimations twice on one object throws
                // ArgumentException on the duplicate key.
                this.animations.Add(AnimationName(ObjectAnimation.Stand), new Animation(AnimationName(ObjectAnimation.Stand), this, 1, false));
                this.animations.Add(AnimationName(ObjectAnimation.Walk), new Animation(AnimationName(ObjectAnimation.Walk), this, 1, false));
                this.animations.Add(AnimationName(ObjectAnimation.Throw), new Animation(AnimationName(ObjectAnimation.Throw), this, 1, false));
                this.animations.Add(AnimationName(ObjectAnimation.Fire), new Animation(AnimationName(ObjectAnimation.Fire), this, 1, false));
            }

        }

        /// <summary>
        /// Return the Animation Name of the enum equivalent.
        /// </summary>
        /// <param name="activity">The activity to return in string representervie.</param>
        /// <returns>The string representation of the equivalent activity.</returns>
        public static string AnimationName(ObjectAnimation activity)
        {
            // An enum value outside the listed cases returns this empty string, which would then
            // be used as a dictionary key.
            string retString = "";
            switch (activity)
            {
                case ObjectAnimation.Waiting:
                    retString = "Waiting";
                    break;
                case ObjectAnimation.Starting:
                    retString = "Starting";
                    break;
                case ObjectAnimation.Triggering:
                    retString = "Triggering";
                    break;
                case ObjectAnimation.Stand:
                    retString = "Stand";
                    break;
                case ObjectAnimation.Walk:
                    retString = "Walk";
                    break;
                case ObjectAnimation.Throw:
                    retString = "Throw";
                    break;
                case ObjectAnimation.Fire:
                    retString = "Fire";
                    break;
            }

            // The strings match the enum names exactly, so these keys stay in step with
            // ObjectAnimation.ToString().
            return retString;
        }

        /// <summary>
        /// Adds a bounds shape to this interactive object.
        /// </summary>
        /// <param name="type">The type of shape to add.</param>
        /// <param name="vertecies">The vertecies of that shape</param>
        public void AddInteractiveBoundsShape(Shape.ShapeType type, Vector2[] vertecies)
        {
            // Polygon vertices are put into a fixed order before the shape is built; circles skip
            // this because their points are not a polygon outline.
            if (type != Shape.ShapeType.circle)
            {
                vertecies = Shape.OrderVertecies(vertecies);
            }

            // When there is no map, the shape is kept only in this list and is not entered into
            // any grid cells.
            if (this.map == null)
            {
                this.interactiveBounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.interactiveBounds, this));
            }//In the case, that a worldObject wasn't placed on the map, the shapes are not pushed to the map's grid.
            else
            {
                this.interactiveBounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.interactiveBounds, this.map, this));
            }//In the case, that a worldObject was placed on the map, the shapes are pushed to the map's grid.

        }

        /// <summary>
        /// Every bound shape of an interactive object that lies in the world in every frame.
        /// </summary>
        [ContentSerializerIgnore]
        public List<ObjectShape> InteractiveBounds
        {
            get { return interactiveBounds; }
        }

        /// <summary>
        /// Adds a bounds shape to this interactive object.
        /// </summary>
        /// <param name="type">The type of shape to add.</param>
        /// <param name="vertecies">The vertecies of that shape</param>
        /// <param name="color">The color of that shape.</param>
        public void AddInteractiveBoundsShape(Shape.ShapeType type, Vector2[] vertecies, Color color)
        {
            // Same as the overload without a colour, except that the colour is passed on to the
            // shape.
            if (type != Shape.ShapeType.circle)
            {
                vertecies = Shape.OrderVertecies(vertecies);
            }

            if (this.map == null)
            {
                this.interactiveBounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.interactiveBounds, color, this));
            }//In the case, that a worldObject wasn't placed on the map, the shapes are not pushed to the map's grid.
            else
            {
                this.interactiveBounds.Add(new ObjectShape(type, vertecies, ObjectShape.type.interactiveBounds, color, this.map, this));
            }//In the case, that a worldObject was placed on the map, the shapes are pushed to the map's grid.

        }

        /// <summary>
        /// Removes that shape from the interactive object.
        /// </summary>
        /// <param name="shape">The shape to remove.</param>
        public void RemoveInteractiveBoundsShape(ObjectShape shape)
        {
            // A shape of an object placed on the map also leaves the map's grid cells, since
            // Destroy only reaches the shapes still in the list.
            if (this.map != null)
            {
                shape.RemoveFromCells();
            }
            this.interactiveBounds.Remove(shape);
        }

        /// <summary>
        /// To remove these objects shapes from the game.
        /// </summary>
        public override void Destroy()
        {
            // Ordinary bounds are cleared first in the base method, then the interactive bounds,
            // so both lists leave the map grid.
            base.Destroy();

            for (int i = 0; i < interactiveBounds.Count; i++)//removes all shapes from its original position.
            {
                // The shapes stay in interactiveBounds after this; only their cell registrations
                // are removed.
                interactiveBounds[i].RemoveFromCells();
            }
        }
    }
}
