using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    /// <summary>
    /// Projectile fired by a weapon; stats come from content, while team, distance moved and owner
    /// are set at runtime.
    /// </summary>
    [Serializable]
  public class Bullet : WorldObject
    {
      /// <summary>
      /// Side the bullet belongs to.
      /// </summary>
      public enum BulletTeam { Zombie, Player }

      public enum BulletAnimationType { Start, Travel, Collide }


    #region Fields and Properties

    /// <summary>
    /// Defaults to 1 and is not serialized, so every loaded or cloned bullet starts with no bonus.
    /// </summary>
    [ContentSerializerIgnore]
    float bonusDamage = 1f;
    /// <summary>
    /// the speed at which the bullet travels must be divisible by 20.0f
    /// </summary>
    [ContentSerializerAttribute]
    int bulletSpeed = 1;
    /// <summary>
    /// the distance the bullet has traveled from its origin that determines whether or not it disapears
    /// </summary>
    [ContentSerializerIgnore]
    float moved;
    /// <summary>
    /// The team the bullet belongs to
    /// </summary>
    [ContentSerializerIgnore]
    BulletTeam team;
    /// <summary>
    /// The weapon that the bullet was shot from
    /// </summary>
    [ContentSerializerAttribute(SharedResource = true)]
    InteractiveObject weapon;
    /// <summary>
    /// the amount of damage the bullet does before disappearing
    /// </summary>
    [ContentSerializerAttribute]
    int damage;
    /// <summary>
    /// the greatest distance the bullet can travel without disappearing
    /// </summary>
    [ContentSerializerAttribute]
    int range;

    /// <summary>
    /// The instance of the player who fired the bullet
    /// </summary>
    [ContentSerializerIgnore]
    int playerInstance;

    [ContentSerializerIgnore]
    public float BonusDamage
    {
      get { return bonusDamage; }
      set { bonusDamage = value; }
    }
    [ContentSerializerIgnore]
    public int PlayerInstance
    {
      set { playerInstance = value; }
      get { return playerInstance; }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Loading parameters for the interface
    /// </summary>
    /// <param name="map"></param>
    /// <param name="center"></param>
    public Bullet(Map map, Vector2 center, BulletTeam team)
      : base(map, center)
    {
      this.team = team;
    }

    /// <summary>
    /// Constructs a bullet with basic parameters
    /// </summary>
    /// <param name="frameSize"></param>
    /// <param name="name"></param>
    /// <param name="weapon"></param>
    /// <param name="damage"></param>
    /// <param name="range"></param>
    /// <param name="bulletSpeed"></param>
    public Bullet(Vector2 frameSize, String name, InteractiveObject weapon, int damage, int range, int bulletSpeed)
      : base(frameSize, name)
    {
      // Creates the Start, Travel and Collide animations before the stats are set; only this
      // constructor does so.
      CreateAnimations();

      this.weapon = weapon;
      this.damage = damage;
      this.range = range;
      this.bulletSpeed = bulletSpeed;
    }

    /// <summary>
    /// Required for serialization, DO NOT USE
    /// </summary>
    public Bullet()
      : base()
    {

    }

    #endregion

    #region methods

    /// <summary>
    /// Clone's the current Bullet with out cloning the spriteSheet.
    /// </summary>
    /// <returns>
    /// A new bullet that has the same properties as the current bullet
    /// </returns>        
    /// <remarks>
    /// By not storing the TileSheet the cloned object the tileSheet can 
    /// be set to a Texture2d that was passed into the constructor 
    /// </remarks>
    public override WorldObject CopyWorldObject(WorldObject newWorldObject)
    {
      // newWorldObject must be a Bullet; the weapon reference is shared with the source, not
      // copied.
      Bullet newBullet = (Bullet)base.CopyWorldObject(newWorldObject);
      // This rotation is overwritten further down after the Travel keys are added, so it only
      // applies while AddAnimationToCurrentKeys runs.
      newBullet.rotation = MathHelper.Pi * 1.5f;// needed or else the animations break

      //set bullet stats
      newBullet.weapon = this.weapon;
      newBullet.damage = this.damage;
      newBullet.range = this.range;
      newBullet.bulletSpeed = this.bulletSpeed;

      // Adds the Travel animation to the clone's current keys so a copied bullet starts in flight.
      newBullet.AddAnimationToCurrentKeys("Travel");


      //needed or else the animations break
      newBullet.rotation = MathHelper.PiOver2;

      return newBullet;
    }

    /// <summary>
    /// reads in all the animation keys from the spritesheet
    /// should be called when a bullet is constructed
    /// </summary>
    private void CreateAnimations()
    {
      //start animation
      animations.Add(Bullet.AnimationName(BulletAnimationType.Start), new Animation(Bullet.AnimationName(BulletAnimationType.Start), this, 2, false));

      //animation for travel
      animations.Add(Bullet.AnimationName(BulletAnimationType.Travel), new Animation(Bullet.AnimationName(BulletAnimationType.Travel), this, 1, false));

      //animation for collide
      animations.Add(Bullet.AnimationName(BulletAnimationType.Collide), new Animation(Bullet.AnimationName(BulletAnimationType.Collide), this, 2, false));
    }

    /// <summary>
    /// Sets the animation frames for each animation
    /// </summary>
    /// <param name="activity">The animation to get</param>
    /// <returns>The string location within the XML of the animations</returns>
    /// <remarks>allows for changing animations without rewriting dozens of files</remarks>
    public static String AnimationName(BulletAnimationType activity)
    {
      // Empty is returned for any value outside the three cases.
      String animName = "";

      switch (activity)
      {
        case BulletAnimationType.Start:
          animName = "Start";
          break;
        case BulletAnimationType.Travel:
          animName = "Travel";
          break;
        case BulletAnimationType.Collide:
          animName = "Collide";
          break;
      }

      return animName;
    }

    /// <summary>
    /// Moves the object to a new location.
    /// </summary>
    /// <param name="newCenter">The new center of the object</param>
    public override void MoveTo(Vector2 newCenter)
    {
      // Each bound is centred on the new point, so bounds with their own offset lose it on a move.
      this.center = newCenter;
      for (int i = 0; i < bounds.Count; i++)
      {
        this.bounds[i].Center = newCenter;
      }
    }

    /// <summary>
    /// Rotates the object by a certain amount.
    /// Rotation Measured in radians.
    /// </summary>
    /// <param name="rotation">Amount to rotation the object</param>
    public override void Rotate(float rotation)
    {
      // Bounds turn by the given amount, then RotationSetter receives the same value.
      for (int i = 0; i < bounds.Count; i++)
      {
        this.bounds[i].Rotate(rotation);
      }
      RotationSetter = rotation;
    }

    #endregion

    #region Accessors and Mutators
    /// <summary>
    /// the distance the bullet has traveled from its origin that determines whether or not it disapears
    /// </summary>
    [ContentSerializerIgnore]
    public float DistanceTraveled
    {
      get { return moved; }
      set { moved = value; }
    }

    /// <summary>
    /// The weapon that the bullet was shot from
    /// </summary>
    [ContentSerializerIgnore]
    public InteractiveObject Weapon
    {
      get { return weapon; }
      set { weapon = value; }
    }

    /// <summary>
    /// the amount of damage the bullet does before disappearing
    /// </summary>
    [ContentSerializerIgnore]
    public int Damage
    {
      get { return damage; }
    }

    /// <summary>
    /// the greatest distance the bullet can travel without disappearing
    /// </summary>
    [ContentSerializerIgnore]
    public int Range
    {
      get { return range; }
    }

    /// <summary>
    /// the speed at which the bullet travels must be divisible by 20.0f
    /// </summary>
    [ContentSerializerIgnore]
    public int BulletSpeed
    {
      get { return bulletSpeed; }
    }

    /// <summary>
    /// The team the bullet belongs to
    /// </summary>
    [ContentSerializerIgnore]
    public BulletTeam Team
    {
      get { return team; }
      set { team = value; }
    }
    #endregion
  }
}
