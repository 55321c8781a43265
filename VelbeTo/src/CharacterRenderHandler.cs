/*
 * Builds and animates a character sprite from four separately drawn parts plus an optional weapon,
 * all copied or looked up from Game1.DataManager by the character's part keys. Callers set
 * MoveDirection, RotateInDirection, Aiming, SetActionState or SetWeapon to store pending state,
 * and the move, action and weapon changes call UpdateState to pick the named animation each part
 * plays. Update then advances every animation, turns the character by at most RotateSpeed toward
 * the pending rotation, and moves it one step, checking each axis through the IResultingCollision
 * instance. Render draws the parts in a fixed order at the character's center. The Rendering flag
 * gates both Update and Render.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ZombieGameEditor;

namespace VelbeTo
{
    public class CharacterRenderHandler
    {
        /// <summary>
        /// Action layered on the held weapon; UpdateState only reads it when a weapon is set.
        /// </summary>
        public enum ActionState
        {
            None,
            Fire
        }
        /// <summary>
        /// Running has no animation branch in UpdateState, so switching to it would leave the
        /// previous keys playing.
        /// </summary>
        public enum MoveState
        {
            Standing,
            Walking,
            Running
        }
        protected IResultingCollision characterInstance; // ref to declare collision check, and movement speed
        protected Character character;                  // character data
        protected Texture2D tileSheetBody;              // The parts of the character
        protected Texture2D tileSheetHead;
        protected Texture2D tileSheetHands;
        protected Texture2D tileSheetFeet;
        protected Texture2D weaponTile;                 // Current weapon tile sheet        
        protected CharacterPart head;                   // Our head part to render
        protected CharacterPart body;                   // Our body part to render
        protected CharacterPart feet;                   // Our feet part to render
        protected CharacterPart hands;                  // Our arms part to render 
        protected Item currentWeapon;
        protected Rectangle dest;                       // Destination rectangle for rendering
        /// <summary>
        /// Scratch values filled by FindActivityAnimation before each draw: the source rectangle in
        /// the tile sheet and the origin passed to SpriteBatch.Draw. They are reused by every part
        /// and the weapon, so they only hold the values of the last one drawn.
        /// </summary>
        protected Rectangle tempRectPtr;
        protected Vector2 tempRotPtr;
        /// <summary>
        /// Signed radians still to turn, produced by RotateTo and drained a step at a time by
        /// Update.
        /// </summary>
        private float rotationChange;
        private Vector2 moveDirection;
        private MoveState moveState;
        private bool aiming;
        private ActionState actionState;
        protected bool rendering = true;

        public CharacterRenderHandler(IResultingCollision characterInstance)
        {
            this.characterInstance = characterInstance; // Reference our instance collision reference
            character = characterInstance.Character;    // Instantiate our character reference

            // Now we need to take copies of the parts stored in DataManager
            // As this data is stored in a read only collection
            head = (CharacterPart)Game1.DataManager.CharacterParts[character.Head].CopyWorldObject(new CharacterPart());
            body = (CharacterPart)Game1.DataManager.CharacterParts[character.Body].CopyWorldObject(new CharacterPart());
            feet = (CharacterPart)Game1.DataManager.CharacterParts[character.Feet].CopyWorldObject(new CharacterPart());
            hands = (CharacterPart)Game1.DataManager.CharacterParts[character.Arm].CopyWorldObject(new CharacterPart());

            // Get our tilesheets, needed for rendering
            tileSheetBody = Game1.DataManager.CharacterPartsTileSheets[character.Body];
            tileSheetFeet = Game1.DataManager.CharacterPartsTileSheets[character.Feet];
            tileSheetHead = Game1.DataManager.CharacterPartsTileSheets[character.Head];
            // The hands sheet is looked up by the copied part's Name, while the other three use
            // the Character's key fields directly.
            tileSheetHands = Game1.DataManager.CharacterPartsTileSheets[hands.Name];

            // Default our animation to standing... 
            // Move animation will be handled outside of this character class
            SetMoveState(MoveState.Standing);
            SetActionState(ActionState.None);
        }

        public bool Rendering // Read Write for external controlling
        {
            get { return rendering; }
            set { rendering = value; }
        }

        public void Load()
        {
        }

        // Rotation
        public float RotationChange
        {
            get
            {
                return rotationChange;
            }
        }

        /// <summary>
        /// Returns the signed turn from oldRot to newRot, folded by one full turn into the range
        /// -Pi..Pi. Example: newRot 3.0 and oldRot -3.0 give 6.0, which is above Pi, so the result
        /// is 6.0 - 2Pi, about -0.28: a small turn backwards instead of nearly a full turn
        /// forwards. Only one fold is applied in each direction.
        /// </summary>
        public float RotateTo(float newRot, float oldRot)
        {
            float rot;
            rot =  (newRot - oldRot);

            if (rot > MathHelper.Pi)
                rot -= MathHelper.TwoPi;
            if (rot < -MathHelper.Pi)
                rot += MathHelper.TwoPi;

            return rot;
        }

        public virtual void Update(GameTime time, Camera camera)
        {
            if (rendering)
            {
                // Update animations first to ensure latest frame
                feet.Update((float)time.ElapsedGameTime.TotalSeconds);
                body.Update((float)time.ElapsedGameTime.TotalSeconds);
                head.Update((float)time.ElapsedGameTime.TotalSeconds);
                hands.Update((float)time.ElapsedGameTime.TotalSeconds);
                if (currentWeapon != null)
                    currentWeapon.Update((float)time.ElapsedGameTime.TotalSeconds);

                float rotation;
                // Rotate entire character to desired rotation at RotateSpeed per update
                if (rotationChange != 0)
                {
                    rotation = 0;
                    if (rotationChange > 0)
                    {
                        if (rotationChange < characterInstance.RotateSpeed)
                        {
                            rotation = rotationChange;
                            rotationChange = 0;
                        }
                        else
                        {
                            rotation = characterInstance.RotateSpeed;
                            rotationChange -= characterInstance.RotateSpeed;
                        }
                    }
                    else
                    {
                        if (rotationChange > -characterInstance.RotateSpeed)
                        {
                            rotation = rotationChange;
                            rotationChange = 0;
                        }
                        else
                        {
                            rotation = -characterInstance.RotateSpeed;
                            rotationChange += characterInstance.RotateSpeed;
                        }
                    }
                    if (characterInstance.CheckRotation(rotation))
                    {
                        character.Rotate(rotation);
                    }
                }
                // One step of MoveSpeed along MoveDirection per update, not scaled by elapsed
                // time; a unit-length direction moves exactly MoveSpeed, and a longer vector moves
                // further.
                Vector2 newPosition = new Vector2((character.Center.X + MoveDirection.X * characterInstance.MoveSpeed), (character.Center.Y + MoveDirection.Y * characterInstance.MoveSpeed));
                // X and Y are tested and applied separately, so a move blocked on one axis can
                // still slide along the other. The Y test uses the center after any X move has
                // been applied.
                if (characterInstance.CheckPosition(camera, new Vector2(newPosition.X, character.Center.Y)))
                {
                    character.MoveTo(new Vector2(newPosition.X, character.Center.Y));
                }
                if (characterInstance.CheckPosition(camera, new Vector2(character.Center.X, newPosition.Y)))
                {
                    character.MoveTo(new Vector2(character.Center.X, newPosition.Y));
                }
            }
        }

        public virtual void Render(SpriteBatch batch)
        {
            if (rendering)
            {
                // Render character parts in the correct order to ensure layers
                dest.X = (int)character.Center.X;
                dest.Y = (int)character.Center.Y;
                dest.Width = (int)character.FrameSize.X;
                dest.Height = (int)character.FrameSize.Y;
                // dest is passed by ref, so each part's Offset adds to the ones drawn before it.
                // The hands sit at the feet offset plus their own, the weapon uses that sum, and
                // the head includes all four offsets.
                RenderPart(batch, ref dest, feet, tileSheetFeet);
                RenderPart(batch, ref dest, hands, tileSheetHands);
                if (currentWeapon != null)
                {
                    // The weapon uses its own tile sheet and frame, drawn at the accumulated dest
                    // with the character's rotation, between the hands and the body.
                    currentWeapon.FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);
                    batch.Draw(weaponTile, dest, tempRectPtr, Color.White, character.Rotation + MathHelper.PiOver2, tempRotPtr, SpriteEffects.None, 1);
                }
                RenderPart(batch, ref dest, body, tileSheetBody);
                RenderPart(batch, ref dest, head, tileSheetHead);
            }
        }

        /// <summary>
        /// Shifts the shared dest by the part's offset and draws the part's current frame at the
        /// character's rotation plus a quarter turn. Every part is drawn at layer depth 1, so
        /// stacking follows the call order.
        /// </summary>
        protected void RenderPart(SpriteBatch batch, ref Rectangle dest, CharacterPart part, Texture2D tileSheet)
        {
            part.FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);
            dest.X += (int)part.Offset.X;
            dest.Y += (int)part.Offset.Y;
            batch.Draw(tileSheet, dest, tempRectPtr, Color.White, character.Rotation + MathHelper.PiOver2, tempRotPtr, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Same as the overload above, except the rotation comes from the caller instead of
        /// character.Rotation.
        /// </summary>
        protected void RenderPart(SpriteBatch batch, ref Rectangle dest, CharacterPart part, Texture2D tileSheet, float rotation)
        {
            part.FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);
            dest.X += (int)part.Offset.X;
            dest.Y += (int)part.Offset.Y;
            batch.Draw(tileSheet, dest, tempRectPtr, Color.White, rotation + MathHelper.PiOver2, tempRotPtr, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Sets a pending turn toward direction and sets Walking while there is a turn to make,
        /// Standing when already facing it. A zero direction cancels any pending turn, since
        /// RotateTo of two equal angles is 0, and leaves the move state as it was.
        /// </summary>
        public void RotateInDirection(Vector2 direction) 
        {
            if (direction != Vector2.Zero)
            {
                rotationChange = RotateTo(CalculateAngle(direction), character.Rotation);
                if (rotationChange != 0)
                    SetMoveState(MoveState.Walking);
                else
                    SetMoveState(MoveState.Standing);
            }
            else
            {
                rotationChange = RotateTo(character.Rotation, character.Rotation);
            }
        }

        public Vector2 MoveDirection
        {
            get
            {
                return moveDirection;
            }
            set
            {
                // Also sets the direction Update steps along, and its length scales the step. A
                // non-zero value turns the body toward it and switches to Walking; zero cancels
                // the turn and switches to Standing.
                moveDirection = value;
                if (moveDirection != Vector2.Zero)
                {
                    rotationChange = RotateTo(CalculateAngle(value), character.Rotation);
                    SetMoveState(MoveState.Walking);
                }
                else
                {
                    rotationChange = RotateTo(character.Rotation, character.Rotation);
                    SetMoveState(MoveState.Standing);
                }
            }
        }

        public bool Aiming
        {
            get
            {
                return aiming;
            }
            set
            {
                // Aiming only changes animations at the next UpdateState; this setter does not
                // call it.
                aiming = value;
            }
        }

        public ActionState StateAction { get { return actionState; } }
        public MoveState StateMove { get { return moveState; } }
        /// <summary>
        /// Every state setter reapplies all animation keys through UpdateState, even when the state
        /// has not changed.
        /// </summary>
        private void SetMoveState(MoveState state) { moveState = state; UpdateState(); }

        public void SetActionState(ActionState state) { actionState = state; UpdateState(); }

        /// <summary>
        /// Picks the animation key for each part from moveState, actionState, aiming and the
        /// weapon. With a weapon, the hands play the key stored on the weapon (its Walk, Stand,
        /// Throw or Fire value) and the weapon plays the matching literal key; aiming with no
        /// action picks Throw in both move states. Without a weapon the hands play "Stand" even
        /// while walking.
        /// </summary>
        public virtual void UpdateState()
        {
            switch (moveState)
            {
                // Walking state
                case MoveState.Walking:

                    // Character frame parts
                    feet.AddAnimationToCurrentKeys("Walk");
                    body.AddAnimationToCurrentKeys("Walk");
                    head.AddAnimationToCurrentKeys("Walk");
                    if (currentWeapon != null)
                    {
                        // Check for item's activity
                        switch (actionState)
                        {
                            case ActionState.None:
                                // Item has no action playing
                                if (!aiming)
                                {
                                    hands.AddAnimationToCurrentKeys(currentWeapon.Walk);
                                    currentWeapon.AddAnimationToCurrentKeys("Walk");
                                }
                                else
                                {
                                    hands.AddAnimationToCurrentKeys(currentWeapon.Throw);
                                    currentWeapon.AddAnimationToCurrentKeys("Throw");
                                }
                                break;
                            case ActionState.Fire:
                                // Item has fire state active
                                hands.AddAnimationToCurrentKeys(currentWeapon.Fire);
                                currentWeapon.AddAnimationToCurrentKeys("Fire");
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        hands.AddAnimationToCurrentKeys("Stand");
                    }
                    break;
                // Standing state
                case MoveState.Standing:

                    // Character frame parts
                    feet.AddAnimationToCurrentKeys("Stand");
                    body.AddAnimationToCurrentKeys("Stand");
                    head.AddAnimationToCurrentKeys("Stand");
                    if (currentWeapon != null)
                    {
                        // Check for item's activity
                        switch (actionState)
                        {
                            case ActionState.None:
                                // Item has no action playing
                                if (!aiming)
                                {
                                    hands.AddAnimationToCurrentKeys(currentWeapon.Stand);
                                    currentWeapon.AddAnimationToCurrentKeys("Stand");
                                }
                                else
                                {
                                    hands.AddAnimationToCurrentKeys(currentWeapon.Throw);
                                    currentWeapon.AddAnimationToCurrentKeys("Throw");
                                }
                                break;
                            case ActionState.Fire:
                                // Item has fire state active
                                hands.AddAnimationToCurrentKeys(currentWeapon.Fire);
                                currentWeapon.AddAnimationToCurrentKeys("Fire");
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        hands.AddAnimationToCurrentKeys("Stand");
                    }
                    break;
                // Running state
                case MoveState.Running:

                    // Running changes no keys.
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Angle in radians from the +X axis, in -Pi..Pi; for example (0, 1) gives Pi/2 and (-1, 0)
        /// gives Pi.
        /// </summary>
        public float CalculateAngle(Vector2 v)
        {
            return (float)Math.Atan2(v.Y, v.X);
        }

        /// <summary>
        /// For a non-null weapon it stores the weapon and its sheet (keyed by the weapon's Name)
        /// and reapplies the animations so the hands switch to weapon-specific keys. It then
        /// restarts the hands and the weapon at their first frame and slide with the delay counters
        /// cleared. The reset must come after SetMoveState so it applies to the newly chosen
        /// CurrentAnimation.
        /// </summary>
        public void SetWeapon(Item weapon)
        {
            if (weapon != null)
            {
                currentWeapon = weapon;
                weaponTile = Game1.DataManager.ItemTileSheets[currentWeapon.Name];
                SetMoveState(moveState);
                hands.CurrentFrameID = 0;
                hands.Animations[hands.CurrentAnimation].CurrentSlide = 0;
                hands.Animations[hands.CurrentAnimation].DelayCounter = 0;
                currentWeapon.CurrentFrameID = 0;
                currentWeapon.Animations[currentWeapon.CurrentAnimation].CurrentSlide = 0;
                currentWeapon.Animations[currentWeapon.CurrentAnimation].DelayCounter = 0;
            }
            else
            {
                // Clearing the weapon makes Render skip it, and the reapplied state puts the hands
                // back on "Stand".
                currentWeapon = null;
                weaponTile = null;
                SetMoveState(moveState);
            }
        }
        /// <summary>
        /// These pass through to this handler's copied parts, so they do not change the shared data
        /// in DataManager.
        /// </summary>
        public float HeadDelayMod { get { return head.DelayMod; } set { head.DelayMod = value; } }
        public float BodyDelayMod { get { return body.DelayMod; } set { body.DelayMod = value; } }
        public float HandsDelayMod { get { return hands.DelayMod; } set { hands.DelayMod = value; } }
        public float FeetDelayMod { get { return feet.DelayMod; } set { feet.DelayMod = value; } }
        public Item CurrentWeapon 
        {
            get 
            {
                return currentWeapon;
            } 
            set 
            {
                SetWeapon(value); 
            } 
        }
        /// <summary>
        /// Exposes the hands part under the name Arms.
        /// </summary>
        public CharacterPart Arms { get { return hands; } }
    }
}
