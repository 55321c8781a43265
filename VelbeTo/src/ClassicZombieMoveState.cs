/*
 * Drives a classic zombie while it moves: each Execute switches to the shared hit or attack state
 * when the matching flag is set, and otherwise steers it through ReactToWO on its map.
 */
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    public class ClassicZombieMoveState : State<ClassicZombieBrain>
    {
        public ClassicZombieMoveState() { }

        public override void Enter(ClassicZombieBrain owner)
        {
            // Restarts the brain's stopwatch, so StopWatchTime counts from entry into this state.
            owner.ResetStopWatchToZero();
        }

        public override void Execute(ClassicZombieBrain owner)
        {
            // Hit is tested before attack, so a hit wins, and the attack flag is then cleared.
            if (owner.AIInstance.AiParameters.hit)
            {

                owner.StateMachine.ChangeState(AiManager.classicZombieHitState);
                owner.AIInstance.AiParameters.attack = false;
            }
            else if (owner.AIInstance.AiParameters.attack)
            {
                owner.StateMachine.ChangeState(AiManager.classicZombieAttackState);
            }
            else
            {
                owner.ReactToWO(owner.AIInstance.SourceAI.Map);
            }

        }
        #region No Need To Implement--Yet-- these but need to be part of the class.
    
        public override void Exit(ClassicZombieBrain owner) { }
        #endregion //No Need To Implement--Yet-- these but need to be part of the class.
    }
}
