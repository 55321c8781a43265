using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ZombieGameEditor;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    /// <summary>
    /// This is the instance of an ai that is stored in the in-game world.
    /// </summary>
    public class AiInstance : IResultingCollision
    {
        #region Member Variables

        /// <summary>
        /// This is the source AI.
        /// </summary>
        private AI sourceAi;

        /// <summary>
        /// This is the animator and controller of the zombie's image.
        /// </summary>
        CharacterRenderHandler renderer;

        /// <summary>
        /// This is the brain of the zombie instance.
        /// </summary>
        AiBrain brain;

        /// <summary>
        /// These are the parameters that the zombie instance is created with.
        /// </summary>
        AiParameters aiParameters;

        /// <summary>
        /// This is the zombie manager that controls this instance.
        /// </summary>
        AiManager manager;

        /// <summary>
        /// This is the current direction that the zombie is facing.
        /// </summary>
        Vector2 currentDirection;

        /// <summary>
        /// This is the player manager, so the AI can access player information.
        /// </summary>
        PlayerManager playerManager;

        /// <summary>
        /// The number of blood splats the zombie has. We won't be drawing more than 3.
        /// </summary>
        public int numberOfSplats;

        #endregion

        #region Constructor
        /// <summary>
        /// This is the constructor for an AI instance.
        /// </summary>
        /// <param name="sourceAI">This is the AI that the ai instance is sourced from.</param>
        /// <param name="zombieType">This is the type of ai that is being instantiated.</param>
        /// <param name="manager">This is the zombie manager.</param>
        public AiInstance(PlayerManager playerManager, AI sourceAI, ZombieBrainType zombieType, AiManager manager)
        {
            // The source AI is shared, not copied, so moving this instance moves that AI.
            this.sourceAi = sourceAI;
            renderer = new CharacterRenderHandler(this);
            this.manager = manager;
            // Only the Classic type gets its own brain; any other value falls back to the base
            // AiBrain.
            switch (zombieType)
            {
                case ZombieBrainType.Classic:
                    this.brain = new ClassicZombieBrain(playerManager, this);
                    break;
                default:
                    this.brain = new AiBrain(this, playerManager);
                    break;
            }
            // The parameters come from the brain, so the brain has to exist first; before this
            // runs every accessor that reads aiParameters would fail.
            this.brain.GenerateAiParameters(out aiParameters);
        }
        #endregion

        /// <summary>
        /// This renders the zombie.
        /// </summary>
        /// <param name="batch">This is the rendering batch for all sprites.</param>
        public void Render(SpriteBatch batch)
        {
            this.renderer.Render(batch);
        }

        /// <summary>
        /// This moves the ai instance.
        /// </summary>
        /// <param name="gameTime">This is the time elapsed in the game.</param>
        /// <param name="camera">This is the camera the ai is rendered with.</param>
        /// <param name="aiInstances">These are the other ai instances in the world.</param>
        public void Update(GameTime gameTime, Camera camera, AiInstance[] aiInstances)
        {
            // The facing is rebuilt from the source rotation before the brain runs, so the brain
            // sees this frame's facing.
            currentDirection.X = (float)Math.Cos(sourceAi.Rotation);
            currentDirection.Y = (float)Math.Sin(sourceAi.Rotation);

            brain.Update(gameTime);

            // The renderer moves in the direction the brain picked this frame, so the brain update
            // has to come first.
            renderer.MoveDirection = brain.AiNewDirection;
            renderer.Update(gameTime, camera);
        }



        #region Accessors

        /// <summary>
        /// This gets the ai parameters that the zombie instance is using.
        /// </summary>
        public AiParameters AiParameters
        {
            get { return this.aiParameters; }
        }

        /// <summary>
        /// This gets the position that the instance is in.
        /// </summary>
        public Vector2 Position
        {
            get { return this.sourceAi.Center; }
        }

        /// <summary>
        /// This gets the current facing of the zombie.
        /// </summary>
        public Vector2 CurrentDirection
        {
            get { return this.currentDirection; }
        }

        /// <summary>
        /// This gets the ai brain.
        /// </summary>
        public AiBrain Brain
        {
            get { return this.brain; }
        }

        /// <summary>
        /// This gets the ai manager.
        /// </summary>
        public AiManager Manager
        {
            get { return this.manager; }
        }

        /// <summary>
        /// This gets the renderer handler. 
        /// </summary>
        public CharacterRenderHandler Renderer
        {
            get { return this.renderer; }
        }

        /// <summary>
        /// This gets/sets the health of the zombie.
        /// </summary>
        public float Health
        {
            get { return this.aiParameters.health; }
            set
            {
                // Values above the maximum are clamped and do not set the hit flag.
                if (value > aiParameters.maxHealth)
                {
                    this.aiParameters.health = this.MaxHealth;
                    return;
                }
                // Zero or below stores 0 and clears alive.
                if (value <= 0)
                {
                    this.aiParameters.health = 0.0f;
                    this.aiParameters.alive = false;
                    return;
                }
                this.aiParameters.health = value;
                // The hit flag is set by any in-range write, healing included.
                this.aiParameters.hit = true;

            }
        }

        /// <summary>
        /// This determines whether the ai instance is aline or not.
        /// </summary>
        public bool Alive
        {
            get { return this.aiParameters.alive; }
            set { this.aiParameters.alive = value; }
        }

        /// <summary>
        /// This gets the maximum health that the zombie can have.
        /// </summary>
        public float MaxHealth
        {
            get { return this.aiParameters.maxHealth; }
        }

        /// <summary>
        /// This is the source ai.
        /// </summary>
        /// <remarks>This does NOT produce a copy of the source ai. Therefore, modifications
        /// like MoveTo affect the actual source ai, not just the instance of the ai.</remarks>
        public AI SourceAI
        {
            get { return this.sourceAi; }
        }

        /// <summary>
        /// This is the source character.
        /// </summary>
        /// <remarks>This does NOT produce a copy of the source ai. Therefore, mods
        /// like MoveTo affect the actual source ai, not just the instance of the ai.</remarks>
        public Character Character
        {
            get { return this.sourceAi; }
        }

        /// <summary>
        /// This is the speed at which the ai can rotate.
        /// </summary>
        public float RotateSpeed
        {
            get { return this.aiParameters.maxTurnRadians; }
        }

        /// <summary>
        /// This is the speed at which the ai can move.
        /// </summary>
        public float MoveSpeed
        {
            get { return this.aiParameters.movementSpeed; }
        }
        #endregion

        #region IResultingCollision Members


        /// <summary>
        /// This checks to see whether the character can rotate to where the rotation is.
        /// </summary>
        /// <param name="value">This is where the character wishes to rotate to.</param>
        /// <returns>This is whether the rotation is possible.</returns>
        public bool CheckRotation(float value)
        {
            // Any rotation is always allowed.
            return true;
        }

        /// <summary>
        /// This checks to see whether the character can move to the proposed position.
        /// </summary>
        /// <param name="camera">This is the camera that the character is at.</param>
        /// <param name="position">This is the proposed position.</param>
        /// <returns>This is whether the move is possible.</returns>
        public bool CheckPosition(Camera camera, Vector2 position)
        {
            // Any position is always allowed; collision is not checked here.
            return true;
        }
        #endregion
    }
}
