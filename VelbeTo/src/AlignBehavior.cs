#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace VelbeTo
{
    /// <summary>
    /// This behavior allows the animal to align with other animals.
    /// </summary>
    class AlignBehavior : Behavior
    {
        #region Code
        /// <summary>
        /// Initializes a new instance of the <see cref="AlignBehavior"/> class.
        /// </summary>
        /// <param name="brain">The animal's AI.</param>
        public AlignBehavior(AiBrain brain)
            : base(brain)
        {
        }

        /// <summary>
        /// Updates the behavior.
        /// </summary>
        /// <param name="otherAi">An other animal's AI.</param>
        /// <param name="aiParams">The AI parameters.</param>
        public override void Update(AiBrain otherAi, AiParameters aiParams)
        {
            // reset reaction
            base.ResetReaction();

            // A null neighbour leaves the reset reaction, so Reacted is false and the direction is
            // zero.
            if (otherAi != null)
            {
                // the animal reacted
                this.reacted = true;

                // set the direction the animal is moving
                this.directionReaction = otherAi.AIInstance.CurrentDirection * aiParams.perMemberWeight;
            }
        }
        #endregion

    }
}
