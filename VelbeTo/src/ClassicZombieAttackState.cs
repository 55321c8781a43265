/*
 * Runs one zombie attack in its state machine. On entry it goes back to the previous state unless
 * the attack timer has run out. Otherwise it resets the timer from attackSpeed, switches to the
 * fire pose and spawns a zombie bullet along the character's rotation. Each frame it leaves for
 * the hit state when struck, or for the move state once the arms finish a cycle. Leaving clears
 * the pose and the attack flag.
 */
using ZombieGameEditor;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    public class ClassicZombieAttackState : State<ClassicZombieBrain>
    {
        public ClassicZombieAttackState() { }

        public override void Enter(ClassicZombieBrain owner)
        {
            if (owner.TimeUntilAttack > 0)//timer has not reached zero
            {
                // Returning right after the revert leaves the timer, stopwatch and bullet
                // untouched, so an early attack request costs nothing.
                owner.StateMachine.RevertToPreviousState();
                return;
            }
            owner.TimeUntilAttack = owner.AIInstance.AiParameters.attackSpeed;//set new timer
            owner.ResetStopWatchToZero();
            owner.AIInstance.Renderer.SetActionState(CharacterRenderHandler.ActionState.Fire);
            owner.AIInstance.Manager.BulletManager.AddZombieBullet(owner.AIInstance,
                owner.AIInstance.Renderer.CurrentWeapon.WeaponBullet,
                owner.AIInstance.Character.Rotation); 
        }

        public override void Execute(ClassicZombieBrain owner)
        {
            if (owner.AIInstance.AiParameters.hit)
            {
                owner.StateMachine.ChangeState(AiManager.classicZombieHitState);
                return;
            }
            
            // The attack lasts until the arm animation reports at least one cycle, so its length
            // follows that animation rather than a timer.
            if (owner.AIInstance.Renderer.Arms.Cycles >= 1)
                owner.StateMachine.ChangeState(AiManager.classicZombieMoveState);
        }

        public override void Exit(ClassicZombieBrain owner)
        {
            owner.AIInstance.Renderer.SetActionState(CharacterRenderHandler.ActionState.None);
            owner.AIInstance.AiParameters.attack = false;
        }
    }
}
