/*
 * Defines an ability placed in the world. It stores one target name, chosen by its kind, and
 * registers three fixed animations. It also ignores attempts to move or rotate it. Only the fields
 * marked ContentSerializer go through the XNA content pipeline, while the public read-only
 * properties are kept out of it. CopyWorldObject fills a caller-supplied Abilities with these
 * fields and then hands it to the base class for the shared world-object state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    [Serializable]
    public class Abilities : WorldObject
    {
        /// <summary>
        /// The kind decides which one of weapon, consumable or summon receives the constructor's
        /// abilityObject; the other two stay null.
        /// </summary>
        public enum AbilityType { Weapon, Consumable, Summon };
        public enum AbilityAnimation { Starting, Active, Triggering };

        [ContentSerializer]
        private AbilityType abilType;
        [ContentSerializer]
        private string weapon;
        [ContentSerializer]
        private string consumable;
        [ContentSerializer]
        private string summon;

        /// <summary>
        /// Only this constructor records the kind and builds animations; the (map, center)
        /// constructor leaves abilType at its default of Weapon and adds no animations.
        /// </summary>
        public Abilities(Vector2 frameSize, string name, AbilityType abilType, string abilityObject)
            : base( frameSize, name)
        {
            // An AbilityType value outside the three named members, reachable only through a cast,
            // matches no branch, so all three names stay null while abilType still records the
            // value.
            if (abilType == AbilityType.Consumable)
            {
                this.consumable = abilityObject;
            }
            else if (abilType == AbilityType.Summon)
            {
                this.summon = abilityObject;
            }
            else if (abilType == AbilityType.Weapon)
            {
                this.weapon = abilityObject;
            }
            this.abilType = abilType;
            // Every ability built through this constructor ends up with the Starting, Active and
            // Triggering animations.
            this.CreateAnimations();
        }

        public Abilities(Map map, Vector2 center)
            : base( map, center)
        {  }


        public Abilities(){ }

        /// <summary>
        /// The argument must already be an Abilities instance or the cast throws
        /// InvalidCastException; the ability fields are written onto it before base.CopyWorldObject
        /// runs, and the base's return value is passed back.
        /// </summary>
        public override WorldObject CopyWorldObject(WorldObject newWorldObject)
        {
            Abilities copyabil = (Abilities)newWorldObject;
            copyabil.abilType = this.abilType;
            copyabil.consumable = this.consumable;
            copyabil.summon = this.summon;
            copyabil.weapon = this.weapon;
            return base.CopyWorldObject(newWorldObject);
        }

        public override void MoveTo(Vector2 newCenter) {/*we woulden't ever want an ability to be moveable*/}
        /// <summary>
        /// Rotation is ignored as well, so an ability keeps the orientation it was placed with.
        /// </summary>
        public override void Rotate(float rotation) { }

        /// <summary>
        /// Starting and Triggering get priority 2 and Active gets priority 1, and none of them
        /// stops activity; keys come from AnimationName, so lookups should use it to get matching
        /// strings.
        /// </summary>
        private void CreateAnimations()
        {
            this.animations.Add(Abilities.AnimationName(AbilityAnimation.Starting), new Animation(Abilities.AnimationName(AbilityAnimation.Starting), this,2, false));
            this.animations.Add(Abilities.AnimationName(AbilityAnimation.Active), new Animation(Abilities.AnimationName(AbilityAnimation.Active), this,1, false));
            this.animations.Add(Abilities.AnimationName(AbilityAnimation.Triggering), new Animation(Abilities.AnimationName(AbilityAnimation.Triggering), this,2, false));
        }

        /// <summary>
        /// Each named member maps to its own name; any other value falls through the switch and
        /// yields an empty string.
        /// </summary>
        public static string AnimationName(AbilityAnimation activity)
        {
            string animationName = "";
            switch (activity)
            {
                case AbilityAnimation.Active:
                    animationName = "Active";
                    break;
                case AbilityAnimation.Starting:
                    animationName = "Starting";
                    break;
                case AbilityAnimation.Triggering:
                    animationName = "Triggering";
                    break;
            }
            return animationName;
        }

        [ContentSerializerIgnore]
        public AbilityType AbilType
        {
            get { return this.abilType; }
        }

        [ContentSerializerIgnore]
        public string Weapon
        {
            get { return weapon; }
        }

        [ContentSerializerIgnore]
        public string Consumable
        {
            get { return consumable; }
        }

        [ContentSerializerIgnore]
        public string Summon
        {
            get { return summon; }
        }
    }
}
