/*
 * Pulls this AI toward another AI's position. The pull grows with how far the brain's
 * ReactionDistance lies beyond endCohesionRange, and no reaction is recorded when it lies within
 * that range or is not positive. ResetReaction clears the previous result on each call.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using System;

    internal class CohesionBehavior : Behavior
    {
        private Vector2 pullDirection = Vector2.Zero;

        public CohesionBehavior(AiBrain brain) : base(brain)
        {
        }

        public override void Update(AiBrain otherBrain, AiParameters aiParams)
        {
            base.ResetReaction();
            this.pullDirection.X = 0f;
            this.pullDirection.Y = 0f;
            float weight = aiParams.perMemberWeight;
            if ((base.Brain.ReactionDistance > 0f) && (base.Brain.ReactionDistance > aiParams.endCohesionRange))
            {
                this.pullDirection = -(base.Brain.AIInstance.Position - otherBrain.AIInstance.Position);
                Vector2.Normalize(ref this.pullDirection, out this.pullDirection);
                // The weight is perMemberWeight times ((d - end) / (detection - end))². For
                // example, end 50, detection 250 and d 150 give (100 / 200)² = 0.25.
                weight *= (float) Math.Pow(((double) (base.Brain.ReactionDistance - aiParams.endCohesionRange)) / ((double) (aiParams.detectionDist - aiParams.endCohesionRange)), 2.0);
                this.pullDirection = this.pullDirection * weight;
                this.reacted = true;
                this.directionReaction = this.pullDirection;
            }
        }
    }
}
