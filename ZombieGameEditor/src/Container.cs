using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    /// <summary>
    /// Defines how to implement an weapon from the item form.
    /// </summary>
    [Serializable]
    public class Container : InteractiveObject
    {
        #region Fields

        /// <summary>
        /// Describes the different attack types a weapon carries out (front, around).
        /// </summary>
        [ContentSerializer]
        private weaponAttackType attackType;

        /// <summary>
        /// Reads whether or not a weapon can be destroyed.
        /// </summary>
        [ContentSerializer]
        private bool destructable;

        /// <summary>
        /// How long a weapon can be used until it is destroyed.
        /// </summary>
        [ContentSerializer]
        private int life;

        /// <summary>
        /// How much damage a weapon can reduce from an enemy.
        /// </summary>
        [ContentSerializer]
        private int damage;

        /// <summary>
        /// The rate of fire in the counter system.
        /// </summary>
        [ContentSerializer]
        private int reloadSpeed;

        /// <summary>
        /// whether or not it has an attack range to the surrounding area or a front attack range.
        /// </summary>
        [ContentSerializer]
        private bool surroundOrFrontAttack;

        /// <summary>
        /// how far the weapons reaches an attack, either due to rotation of the character or surrounding radius.
        /// </summary>
        [ContentSerializer]
        private int range;

        /// <summary>
        /// The bullet to place.
        /// </summary>
        [ContentSerializer]
        private Bullet bullet;

        #endregion

        #region Properties

        /// <summary>
        /// Determines the way how a weapon interacts by its attack range.
        /// </summary>
        [ContentSerializerIgnore]
        public weaponAttackType AttackType
        {
            get { return attackType; }
        }

        /// <summary>
        /// Determines whether or not this weapon will disappear once used.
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
        /// Damage an enemy receives when getting hit.
        /// </summary>
        [ContentSerializerIgnore]
        public int Damage
        {
            get { return damage; }
        }

        /// <summary>
        /// the reload rate of the weapon in influencing the attack frequency.
        /// </summary>
        [ContentSerializerIgnore]
        public int ReloadSpeed
        {
            get { return reloadSpeed; }
        }

        /// <summary>
        /// Determines the attack range of a weapon.
        /// </summary>
        [ContentSerializerIgnore]
        public bool SurroundOrFrontAttack
        {
            get { return surroundOrFrontAttack; }
        }

        /// <summary>
        /// the maximum distance of the bullet.
        /// </summary>
        [ContentSerializerIgnore]
        public int Range
        {
            get { return range; }
        }

        /// <summary>
        /// The bullet of the weapon with all its data.
        /// </summary>
        [ContentSerializerIgnore]
        public Bullet WeaponBullet
        {
            get { return bullet; }
        }

        #endregion

        /// <summary>
        /// Creates an instane for the item class to place objects.
        /// </summary>
        /// <param name="center">The center of the item to create.</param>
        /// <param name="map">the map in which the object is placed.</param>
        public Container(Vector2 center, Map map)
            : base(center, map) 
        {
            // This overrides the interactiveObjectBounds tag set by the base constructor, so
            // placed containers collide as items.
            typeObject = WorldObject.Type.item;
        }

        /// <summary>
        /// Determines an instance of the weapon class.
        /// </summary>
        /// <param name="frameSize">The size of a single weapon object to create.</param>
        /// <param name="name">Name of the object.</param>
        /// <param name="destructable">wheter or not an weapon sould be destroyed when shooting.</param>
        /// <param name="life">How many shots per object.</param>
        /// <param name="attackType">Either surrounding or front attack.</param>
        /// <param name="damage">Amount of damage to enemy.</param>
        /// <param name="reloadSpeed">Speed of shooting.</param>
        /// <param name="surroundOrFrontAttack">If front or around attack.</param>
        /// <param name="range">The maximum range.</param>
        /// <param name="bulletSpeed">The speed of the bullet.</param>
        public Container(Vector2 frameSize, string name, bool destructable, int life, weaponAttackType attackType, int damage, int reloadSpeed, bool surroundOrFrontAttack, int range, int bulletSpeed) :
            base(frameSize, name, interactiveObjectType.Weapon)
        {
            typeObject = WorldObject.Type.item;
            this.attackType = attackType;
            this.destructable = destructable;
            this.life = life;
            this.reloadSpeed = reloadSpeed;
            this.surroundOrFrontAttack = surroundOrFrontAttack;
            this.damage = damage;
            this.range = range;
            // Name is already set by the base constructor, so a container called "Gun" gets a
            // bullet called "Gun_Bullet", which gets the damage and range too.
            bullet = new Bullet(this.frameSize, Name + "_Bullet", this, damage, range, bulletSpeed);
            // Runs after the base constructor set the type to Weapon, so the Stand, Walk, Throw
            // and Fire animations are created.
            CreateAnimations();
        }
        
        /// <summary>
        /// For the Content Reader 
        /// </summary>
        public Container()
        {

        }

        /// <summary>
        /// see InteractiveObject
        /// </summary>
        /// <param name="newWorldObject"></param>
        /// <returns></returns>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            // The target must already be a Container; any other type throws InvalidCastException
            // here, before anything is copied.
            Container wO = (Container)newWorldObject;

            #region specifics

            wO.attackType = this.attackType;
            // The bullet is shared, not copied; Item-to-Item CopyFrameInformation rebinds its
            // Weapon to whichever object is copied into last.
            wO.bullet = this.bullet;
            wO.damage = this.damage;
            wO.destructable = this.destructable;
            wO.life = this.life;
            wO.range = this.range;
            wO.reloadSpeed = this.reloadSpeed;
            wO.surroundOrFrontAttack = this.surroundOrFrontAttack;

            #endregion

            // The specific fields are set before the base copy, which only writes base fields and
            // leaves these untouched.
            return base.CopyWorldObject(newWorldObject); ;
        }
    }
}
