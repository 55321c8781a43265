using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    /// <summary>
    /// Brain of the classic zombie. The move, hit and attack states are shared statics
    /// (AiManager), so everything that belongs to one zombie stays here.
    /// </summary>
    public class ClassicZombieBrain : AiBrain
    {
        private StateMachine<ClassicZombieBrain> stateMachine;

        public ClassicZombieBrain(PlayerManager playerManager, AiInstance aiInstance)
            : base(aiInstance, playerManager)
        {
            // The base constructor never builds the behaviours, so it is done here.
            BuildBehaviors();

            // ChangeState calls Exit on the current state, so the zombie starts in the move state.
            stateMachine = new StateMachine<ClassicZombieBrain>(this);
            stateMachine.InitializeCurrentState(AiManager.classicZombieMoveState);
        }

        /// <summary>
        /// Runs in the base constructor, before behaviors exists.
        /// </summary>
        protected override void SetAiInteractionType()
        {
            aiType = InteractionType.ZombieClassic;
        }

        /// <summary>
        /// Zombies flock with zombies and attack players. There is no barrier behaviour, but
        /// ReactToBarrier still looks up its list, so barriers get an empty one.
        /// </summary>
        protected override void BuildBehaviors()
        {
            List<Behavior> zombieBehaviors = new List<Behavior>();
            zombieBehaviors.Add(new AlignBehavior(this));
            zombieBehaviors.Add(new CohesionBehavior(this));
            behaviors.Add(InteractionType.ZombieClassic, zombieBehaviors);

            List<Behavior> playerBehaviors = new List<Behavior>();
            playerBehaviors.Add(new AttackBehavior(this));
            behaviors.Add(InteractionType.Player, playerBehaviors);

            behaviors.Add(InteractionType.Barrier, new List<Behavior>());
        }

        /// <summary>
        /// The base update resets the frame and refreshes the target before the state runs.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            stateMachine.Update();
        }

        #region accessors and mutators
        public StateMachine<ClassicZombieBrain> StateMachine
        {
            get { return stateMachine; }
        }
        #endregion
    }
}
