#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury;
#endregion

namespace VelbeTo
{
    /// <summary>
    /// The base class for all of the behaviors
    /// </summary>
    public class Behavior
    {
        #region members
        private AiBrain brain;
        protected Vector2 directionReaction;
        protected float speedReaction;
        /// <summary>
        /// Subclasses set these three fields in Update; callers read them only through the
        /// read-only properties below.
        /// </summary>
        protected bool reacted;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the animal's ai.
        /// </summary>
        /// <value>The animal's AI.</value>
        public AiBrain Brain
        {
            get { return brain; }
            set { brain = value; }
        }

        public Vector2 DirectionReaction
        {
            get { return directionReaction; }
        }

        public float SpeedReaction
        {
            get { return speedReaction; }
        }

        public bool Reacted
        {
            get { return reacted; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Behavior"/> class.
        /// </summary>
        /// <param name="brain">The animal's AI.</param>
        protected Behavior(AiBrain brain)
        {
            this.brain = brain;
        }

        #region Update
        /// <summary>
        /// Updates the behavior.
        /// </summary>
        /// <param name="other">An other member's AI.</param>
        /// <param name="aiParams">The AI parameters.</param>
        public virtual void Update(AiBrain other, AiParameters aiParams)
        {
        }

        /// <summary>
        /// Resets the reaction to no reactions.
        /// </summary>
        protected virtual void ResetReaction()
        {
            // This is the neutral reaction: no direction and a speed factor of 1, which leaves
            // speed unchanged when multiplied.
            this.reacted = false;
            this.directionReaction = Vector2.Zero;
            this.speedReaction = 1.0f;
        }
        #endregion
    }
}
