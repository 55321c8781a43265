using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ZombieGameEditor
{
    /// <summary>
    /// Defines an item as either a health, armor or key item.
    /// </summary>
    [Serializable]
    public class Button : InteractiveObject
    {
        #region Fields

        /// <summary>
        /// Defines whether or not to destroy this.
        /// </summary>
        [ContentSerializer]
        private bool destructable;

        /// <summary>
        /// The life cycle of an object until destoyed.
        /// </summary>
        [ContentSerializer]
        private int life;

        /// <summary>
        /// The type of the interactive object.
        /// </summary>
        [ContentSerializer]
        private interactiveObjectType interactiveType;

        /// <summary>
        /// A potion, a key, or an AI destroyer.
        /// </summary>
        [ContentSerializer]
        private consumableType consumable;

        /// <summary>
        /// how much health and armor to regain.
        /// </summary>
        [ContentSerializer]
        private int improvementValue;

        /// <summary>
        /// how much time until the healing effects ends.
        /// </summary>
        [ContentSerializer]
        private int duration;

        /// <summary>
        /// name of an ai object when sumoning.
        /// </summary>
        [ContentSerializer]
        private string aICharacter;

        /// <summary>
        /// What kind of effect it has for the healing object.
        /// </summary>
        [ContentSerializer]
        private consumableEffects consumeEffects;

        #endregion

        #region Properties

        /// <summary>
        /// Determines whether or not this object will disappear once used.
        /// </summary>
        [ContentSerializerIgnore]
        public bool Destructable
        {
            get { return destructable; }
        }

        /// <summary>
        /// The maximium of attacks.
        /// </summary>
        [ContentSerializerIgnore]
        public int Life
        {
            get { return life; }
        }

        /// <summary>
        /// For defining what kind of consumable object it is; like Key, Potion or AI stuff.
        /// </summary>
        [ContentSerializerIgnore]
        public consumableType Consumable
        {
            get { return consumable; }
        }

        /// <summary>
        /// Stores the gain of health an Armor the object can produce.
        /// </summary>
        [ContentSerializerIgnore]
        public int ImprovmentValue
        {
            get { return improvementValue; }
        }

        /// <summary>
        /// the duration of the eefect of this object.
        /// </summary>
        [ContentSerializerIgnore]
        public int Duration
        {
            get { return duration; }
        }

        /// <summary>
        /// only for the character (AI) destroyer to definde what type of destroyer to use. ( add aI list from charSheet).
        /// </summary>
        [ContentSerializerIgnore]
        public string AICharacter
        {
            get { return aICharacter; }
        }

        /// <summary>
        /// Defines what kind o f effect visibility etc. a potion has once consumed.
        /// </summary>
        [ContentSerializerIgnore]
        public consumableEffects ConsumableEffect
        {
            get { return consumeEffects; }
        }

        #endregion

        #region Constructor and CopyConstructors

        /// <summary>
        /// Creates an instance of an item with an healing curve of the main character.
        /// </summary>
        /// <param name="center">Position of the object in the world.</param>
        /// <param name="map">The map the object lies on.</param>
        public Button(Vector2 center, Map map) : base(center, map)
        {
            // Placed consumables and summons also collide as items rather than as interactive
            // bounds.
            typeObject = WorldObject.Type.item;
        }

        /// <summary>
        /// Creates an itenstance of a consumable and how the object performs when in game.
        /// </summary>
        /// <param name="frameSize">The size of a single image to create in the world.</param>
        /// <param name="name">The name of the object on the tilesSheet.</param>
        /// <param name="destructable">When the item is destructed or not.</param>
        /// <param name="life">How many times it can be used.</param>
        /// <param name="effects">What kind of effect it will have in the game.</param>
        /// <param name="consumable">What type of consumable it is.</param>
        /// <param name="improvementValue">How much it improves the main character.</param>
        /// <param name="duration">Duration of a power up.</param>
        public Button(Vector2 frameSize, string name, bool destructable, int life, consumableEffects effects, consumableType consumable, int improvementValue, int duration) :
            base(frameSize, name, interactiveObjectType.Consumable)
        {
            // This constructor fills only the consumable fields; aICharacter stays null.
            typeObject = WorldObject.Type.item;
            this.destructable = destructable;
            this.life = life;
            this.consumeEffects = effects;
            this.consumable = consumable;
            this.improvementValue = improvementValue;
            this.duration = duration;
            // The type is Consumable, so only Waiting, Starting and Triggering are created.
            CreateAnimations();
        }

        /// <summary>
        /// When picking an instance of the AI Destroyer.
        /// </summary>
        /// <param name="frameSize">Size of a single frame on the tilesheet.</param>
        /// <param name="name">Name of this AI Item.</param>
        /// <param name="destructable">Whwther or not it can be used again.</param>
        /// <param name="life">How many turns it lives.</param>
        /// <param name="aICharacter">The kinfd of AI to add.</param>
        public Button(Vector2 frameSize, string name, bool destructable, int life, string aICharacter)
            : base(frameSize, name, interactiveObjectType.Summon)
        {
            // This summon constructor leaves the effect, consumable type, improvement value and
            // duration at their defaults.
            typeObject = WorldObject.Type.item;
            this.destructable = destructable;
            this.life = life;
            this.aICharacter = aICharacter;
            CreateAnimations();
        }

        /// <summary>
        /// For the Content Reader
        /// </summary>
        public Button()
        {
        }

        /// <summary>
        /// see InteractiveObject.
        /// </summary>
        /// <param name="newWorldObject"></param>
        /// <returns></returns>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            // The target must already be a Button, or the cast throws before anything is copied.
            Button wO = (Button)newWorldObject;

            #region specifics

            wO.aICharacter = this.aICharacter;
            wO.consumable = this.consumable;
            wO.consumeEffects = this.consumeEffects;
            wO.destructable = this.destructable;
            wO.duration = this.duration;
            wO.improvementValue = this.improvementValue;
            // The shadowing interactiveType field declared in Button is not copied here; the base
            // copy copies only the inherited one.
            wO.life = this.life;
            #endregion

            // As in Container, the button fields are written first and the base copy then fills
            // the inherited state.
            return base.CopyWorldObject(newWorldObject); ;
        }

        #endregion
    }
}
