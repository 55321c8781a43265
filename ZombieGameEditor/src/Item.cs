/*
 * Defines pickup items of three kinds, summon, consumable and weapon, in one class derived from
 * InteractiveObject. The kind is chosen by which constructor is used. Each of those constructors
 * passes the matching interactiveObjectType to the base, tags the object as Type.item and stores
 * only its own kind's fields before calling CreateAnimations, so other kinds' fields keep their
 * defaults. The weapon constructor also builds the Bullet the item fires. CopyWorldObject writes
 * the item fields onto a given Item before the base copy runs. Runtime state such as the clip
 * count, removal time and owning spawn point is kept out of serialization.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
namespace ZombieGameEditor
{
    [System.Serializable]
    public class Item : InteractiveObject
    {

        [ContentSerializer]
        private bool destructable;
        [ContentSerializer]
        private int life;

        #region Consumable Item
            /// <summary>
            /// The consumable fields are set only by the consumable constructor.
            /// </summary>
            [ContentSerializer]
            private consumableType consumable;
            [ContentSerializer]
            private int improvementValue;
            [ContentSerializer]
            private int duration;
        #endregion

        #region Summon Item
            /// <summary>
            /// This is set only by the summon constructor.
            /// </summary>
            [ContentSerializer]
            private string aICharacter;
        #endregion

        #region Weapon Item
            [ContentSerializer]
            private weaponAttackType attackType;
            [ContentSerializer]
            private int reloadSpeed;
            [ContentSerializer]
            private bool surroundOrFrontAttack;
        #endregion

        #region Weapon
            [ContentSerializer]
            private int fireSpeed;
            [ContentSerializer]
            private int clipSize;
            [ContentSerializer]
            private int totalAmmo;
            /// <summary>
            /// None of the constructors here set these two; CopyWorldObject carries roundToSpawn
            /// over and uses numBulletsOnPickUp as the copy's starting clip count.
            /// </summary>
            [ContentSerializer]
            private int numBulletsOnPickUp;
            [ContentSerializer]
            private int roundToSpawn;
            /// <summary>
            /// These three start at 1 whichever constructor runs, and only the weapon constructor
            /// replaces them.
            /// </summary>
            [ContentSerializer]
            private int numberOfBulletsFired = 1;
            [ContentSerializer]
            private int spreadAngleMin = 1;
            [ContentSerializer]
            private int spreadAngleMax = 1;
        #endregion

        [ContentSerializer]
        private consumableEffects consumeEffects;
        /// <summary>
        /// The bullet is built with a reference to this item, and SharedResource writes it by
        /// reference rather than nesting it inline, so the item and its copies can point at one
        /// Bullet.
        /// </summary>
        [ContentSerializer(SharedResource = true)]
        private Bullet bullet;
        [ContentSerializer]
        private string stand;
        [ContentSerializer]
        private string walk;
        [ContentSerializer]
        private string throwa;
        [ContentSerializer]
        private string fire;

        /// <summary>
        /// Runtime-only: not serialized and not carried over by CopyWorldObject.
        /// </summary>
        [ContentSerializerIgnore]
        private float removalTime;
        /// <summary>
        /// Runtime-only clip count; the only assignment shown is in CopyWorldObject.
        /// </summary>
        [ContentSerializerIgnore]
        private int WEAPONcurrentAmmoInClip;
        /// <summary>
        /// Public runtime link to a spawn point, kept out of serialization.
        /// </summary>
        [ContentSerializerIgnore]
        public SpawnPoint SpawnPointOwner;
        /// <summary>
        /// Sets only the type tag; no interactive kind reaches the base and no animations are
        /// created.
        /// </summary>
        public Item(Vector2 center, Map map) : base(center, map)
        {
          typeObject = Type.item;
        }
        /// <summary>
        /// Summon item: only destructable, life and the AI character name are stored.
        /// </summary>
        public Item(Vector2 frameSize, string name, bool destructable, int life, string aICharacter)
            : base(frameSize, name, interactiveObjectType.Summon)
        {
            typeObject = Type.item;
            this.destructable = destructable;
            this.life = life;
            this.aICharacter = aICharacter;

            this.CreateAnimations();
        }

        /// <summary>
        /// Consumable item: the effects, consumable kind, improvement value and duration are
        /// stored, while weapon and summon fields keep their defaults.
        /// </summary>
        public Item(Vector2 frameSize, string name, bool destructable, int life, consumableEffects effects,
            consumableType consumable, int improvementValue, int duration)
            : base(frameSize, name, interactiveObjectType.Consumable)
        {
            typeObject = Type.item;
            this.destructable = destructable;
            this.life = life;
            this.consumable = consumable;
            this.improvementValue = improvementValue;
            this.duration = duration;
            this.consumeEffects = effects;
            this.CreateAnimations();
        }

        /// <summary>
        /// Weapon item: damage, range and bulletSpeed are not kept on the item; they go only into
        /// the Bullet built below.
        /// </summary>
        public Item(Vector2 frameSize, string name, bool destructable, int life, weaponAttackType attackType, int damage, int reloadSpeed,
            bool surroundOrFrontAttack, int range, int fireSpeed, int bulletSpeed, int spreadAngleMin, int spreadAngleMax, int clipSize,
            int numberOfBulletsFired, int totalAmmo, string stand, string walk, string throwa, string fire, Vector2 bulletFrameSize)
            : base(frameSize, name, interactiveObjectType.Weapon)
        {
            typeObject = Type.item;
            this.attackType = attackType;
            this.destructable = destructable;
            this.life = life;

            this.reloadSpeed = reloadSpeed;
            this.surroundOrFrontAttack = surroundOrFrontAttack;

            // The bullet's name is the item's Name with "_Bullet" appended, read after the base
            // constructor has run.
            this.bullet = new Bullet(bulletFrameSize, Name + "_Bullet", this, damage, range, bulletSpeed);
            this.fireSpeed = fireSpeed;
            this.spreadAngleMin = spreadAngleMin;
            this.spreadAngleMax = spreadAngleMax;
            this.clipSize = clipSize;
            this.numberOfBulletsFired = numberOfBulletsFired;
            this.totalAmmo = totalAmmo;
            this.stand = stand;
            this.walk = walk;
            this.throwa = throwa;
            this.fire = fire;

            this.CreateAnimations();
        }

        public Item()
        { }

        /// <summary>
        /// The argument must be an Item or the cast throws; fields are written onto it and the base
        /// copy's return value is passed back.
        /// </summary>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            Item copiedItem = (Item)newWorldObject;
            copiedItem.roundToSpawn = roundToSpawn;
            copiedItem.aICharacter = aICharacter;
           
            copiedItem.consumable = consumable;
            copiedItem.consumeEffects = consumeEffects;
            copiedItem.destructable = destructable;
            copiedItem.duration = duration;
            copiedItem.improvementValue = improvementValue;
            copiedItem.life = life;

            copiedItem.attackType = attackType;
            // The Bullet is shared by reference, so the copy and the source fire the same Bullet
            // object.
            copiedItem.bullet = bullet;
            copiedItem.reloadSpeed = reloadSpeed;
            copiedItem.surroundOrFrontAttack = surroundOrFrontAttack;

            copiedItem.fireSpeed = fireSpeed;
            copiedItem.spreadAngleMin = spreadAngleMin;
            copiedItem.spreadAngleMax = spreadAngleMax;
            copiedItem.clipSize = clipSize;
            // The copy's clip starts from the pickup count and not from the source's current clip:
            // with numBulletsOnPickUp at 6, the copy's WEAPONCurrentAmmo is 6 whatever the source
            // held.
            copiedItem.WEAPONcurrentAmmoInClip = numBulletsOnPickUp;
            copiedItem.numberOfBulletsFired = numberOfBulletsFired;
            copiedItem.totalAmmo = totalAmmo;
            copiedItem.stand = stand;
            copiedItem.walk = walk;
            copiedItem.throwa = throwa;
            copiedItem.fire = fire;

            return base.CopyWorldObject(newWorldObject);
        }
        [ContentSerializerIgnore]
        public bool Destructable
        {
            get { return destructable; }
        }

        [ContentSerializerIgnore]
        public int Life
        {
            get { return life; }
        }

        [ContentSerializerIgnore]
        public consumableType Consumable
        {
            get { return consumable; }
        }

        [ContentSerializerIgnore]
        public int ImprovmentValue
        {
            get { return improvementValue; }
        }

        [ContentSerializerIgnore]
        public int Duration
        {
            get { return duration; }
        }

        [ContentSerializerIgnore]
        public int WEAPONCurrentAmmo
        {
            get { return WEAPONcurrentAmmoInClip; }
        }


        [ContentSerializerIgnore]
        public string AICharacter
        {
            get { return aICharacter; }
        }

        [ContentSerializerIgnore]
        public weaponAttackType AttackType
        {
            get { return attackType; }
        }

        [ContentSerializerIgnore]
        public int ReloadSpeed
        {
            get { return reloadSpeed; }
        }

        [ContentSerializerIgnore]
        public bool SurroundOrFrontAttack
        {
            get { return surroundOrFrontAttack; }
        }

        [ContentSerializerIgnore]
        public consumableEffects ConsumableEffect
        {
            get { return consumeEffects; }
        }

        [ContentSerializerIgnore]
        public Bullet WeaponBullet
        {
            get { return bullet; }
        }

        [ContentSerializerIgnore]
        public int FireSpeed
        {
            get { return fireSpeed; }
        }

        [ContentSerializerIgnore]
        public int SpreadAngleMin
        {
            get { return spreadAngleMin; }
        }

        [ContentSerializerIgnore]
        public int SpreadAngleMax
        {
            get { return spreadAngleMax; }
        }

        [ContentSerializerIgnore]
        public int ClipSize
        {
            get { return clipSize; }
        }

        [ContentSerializerIgnore]
        public int NumberOfBulletsFired
        {
            get { return numberOfBulletsFired; }
        }

        [ContentSerializerIgnore]
        public int TotalAmmo
        {
            get { return totalAmmo; }
        }
        [ContentSerializerIgnore]
        public string Stand
        {
            get { return stand; }
        }

        [ContentSerializerIgnore]
        public string Walk
        {
            get { return walk; }
        }

        /// <summary>
        /// Exposes the throwa field under the name Throw.
        /// </summary>
        [ContentSerializerIgnore]
        public string Throw
        {
            get { return throwa; }
        }

        [ContentSerializerIgnore]
        public string Fire
        {
            get { return fire; }
        }
        [ContentSerializerIgnore]
        public int NumBulletsOnPickUp
        {
            get { return numBulletsOnPickUp; }
        }

        [ContentSerializerIgnore]
        public int RoundToSpawn
        {
            get { return roundToSpawn; }
        }

        /// <summary>
        /// This and the public SpawnPointOwner field are the only members here that outside code
        /// can change after construction.
        /// </summary>
        [ContentSerializerIgnore]
        public float RemovalTime
        {
            get { return removalTime; }
            set { removalTime = value; }
        }
        
    }
}
