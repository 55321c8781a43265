/*
 * Hit-recoil state for a classic zombie brain: Enter restarts the owner's stopwatch and clears the
 * hit flag, and Execute restarts the pause whenever another hit arrives. Once the stopwatch
 * reaches secsToPauseForAfterHit, the machine switches to the move state, and Exit clears the
 * attack flag.
 */
namespace VelbeTo
{
    public class ClassicZombieHitState : State<ClassicZombieBrain>
    {
        public ClassicZombieHitState()
            : base()
        {
        }
        #region State<ClassicZombieBrain> Members

        public override void Enter(ClassicZombieBrain owner)
        {
            owner.ResetStopWatchToZero();
            owner.AIInstance.AiParameters.hit = false;
        }

        public override void Execute(ClassicZombieBrain owner)
        {
            if (owner.AIInstance.AiParameters.hit)
            {
                owner.AIInstance.AiParameters.hit = false;
                owner.ResetStopWatchToZero();
            }
            if (owner.StopWatchTime >= owner.AIInstance.AiParameters.secsToPauseForAfterHit)
            {
                owner.StateMachine.ChangeState(AiManager.classicZombieMoveState);
            }
        }

        public override void Exit(ClassicZombieBrain owner)
        {
            owner.AIInstance.AiParameters.attack = false;
        }

        #endregion
    }
}
