/*
 * Decides on each update whether an AI agent attacks a world object. It measures the vector
 * between the object's first bound and the agent. It attacks when close, or when the agent's
 * heading agrees with that vector. Otherwise it halts and steers along the vector, weighted by the
 * danger weight.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using ZombieGameEditor;

namespace VelbeTo
{
    class AttackBehavior : Behavior
    {
        Vector2 attackDirection= new Vector2();
        /// <summary>
        /// Scratch vectors reused across calls to pass the 2D heading and distance to
        /// Shape.Projection as 3D values with Z = 0.
        /// </summary>
        Vector3 sharedVect3 = new Vector3();
        Vector3 shared2Vect3 = new Vector3();
        public AttackBehavior(AiBrain brain) : base(brain) { }

        public override void Update(AiBrain otherBrains, AiParameters aiParams)
        {
            ResetReaction();
            WorldObjectBrain worldObjectBrain = (WorldObjectBrain)otherBrains;
            Vector2 distVect = worldObjectBrain.SourceWorldObject.Bounds[0].DistanceTo(Brain.AIInstance.Position);
            attackDirection.X = 0;
            attackDirection.Y = 0;
            float distance = distVect.Length();

            // Set before the range tests, so every branch except the out-of-range one reports a
            // reaction.
            reacted = true;

            // This test runs first, so a distance of 30 attacks whatever the heading; if
            // playerAttackDistance is below 45, the next branch can never be reached.
            if (distance <= 45)
            {
                speedReaction = 0f;
                Brain.AIInstance.AiParameters.attack = true;
                
            }
            else if (distance <= Brain.AIInstance.AiParameters.playerAttackDistance)
            {
                sharedVect3.X = Brain.AIInstance.CurrentDirection.X; sharedVect3.Y = Brain.AIInstance.CurrentDirection.Y; sharedVect3.Z = 0;
                shared2Vect3.X = distVect.X; shared2Vect3.Y = distVect.Y; shared2Vect3.Z = 0;
                if (Shape.Projection(sharedVect3,shared2Vect3)>=0)
                {
                    Brain.AIInstance.AiParameters.attack = true;
                }
                else
                {
                    speedReaction = 0f;
                    Vector2.Normalize(ref distVect, out attackDirection);
                    directionReaction = (aiParams.perDangerWeight) * attackDirection;
                }
            }
            else { reacted = false; }
        }
    }
}
