/*
 * Renders a player in layers (feet, hands, weapon, body, head). It keeps an aim angle that turns
 * smoothly toward a target, separate from the character's own rotation. Setting AimDirection
 * stores the remaining turn, and each Update uses up at most RotateSpeed of it. The feet are then
 * angled partway between the aim and the body, so the legs twist without fully following the aim.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
	public class PlayerRenderHandler : CharacterRenderHandler
	{
		public PlayerRenderHandler(PlayerInstance instance)
			: base(instance)
		{
			player = instance;
			aimRotation = character.Rotation;
			feetRotation = character.Rotation;
		}

		public override void Update(GameTime time, Camera camera)
		{
			base.Update(time, camera);

			// A pending turn is split across frames. For example, a change of 0.5 with RotateSpeed
			// 0.2 applies 0.2, then 0.2, then 0.1 over three updates. Negative changes are handled
			// the same way in the other direction.
			if (aimRotationChange != 0)
			{
				float multiplier = 0;

				if (aimRotationChange > 0)
				{
					if (aimRotationChange < characterInstance.RotateSpeed)
					{
						multiplier = aimRotationChange;
						aimRotationChange = 0;
					}
					else
					{
						multiplier = characterInstance.RotateSpeed;
						aimRotationChange -= characterInstance.RotateSpeed;
					}
				}
				else if (aimRotationChange > -characterInstance.RotateSpeed)
				{
					multiplier = aimRotationChange;
					aimRotationChange = 0;
				}
				else
				{
					multiplier = -characterInstance.RotateSpeed;
					aimRotationChange += characterInstance.RotateSpeed;
				}

				AimRotRad += multiplier;
			}

			// Differences beyond ±π/2 are folded back toward zero. For example, 2.0 becomes π−2.0
			// ≈ 1.14, so aiming behind the body does not over-twist the feet.
			float modulus = aimRotation - character.Rotation;

			if (modulus > MathHelper.PiOver2)
				modulus = MathHelper.PiOver2 - (modulus - MathHelper.PiOver2);
			else if(modulus < -MathHelper.PiOver2)
				modulus = -MathHelper.PiOver2 + System.Math.Abs(modulus + MathHelper.PiOver2);

			// Half the folded difference is limited to ±π/4. For example, 1.14 gives 0.57 and 1.0
			// gives 0.5.
			feetRotation = MathHelper.Clamp(modulus / 2f, -MathHelper.PiOver4, MathHelper.PiOver4); 
		}

		public override void Render(SpriteBatch batch)
		{
			if (rendering)
			{
				dest.X = (int)(character.Center.X + playerOffset.X);
				dest.Y = (int)(character.Center.Y + playerOffset.Y);
				dest.Width = (int)character.FrameSize.X;
				dest.Height = (int)character.FrameSize.Y;

				// The feet are drawn at the aim angle minus feetRotation, so they lag behind the
				// upper body.
				RenderPart(batch, ref dest, feet, tileSheetFeet, aimRotation - feetRotation);

				RenderPart(batch, ref dest, hands, tileSheetHands, aimRotation);

				// The weapon sits between the hands and the body in draw order and is turned a
				// further quarter turn from the aim angle.
				if (currentWeapon != null)
				{
					currentWeapon.FindActivityAnimation(ref tempRectPtr, ref tempRotPtr);

					batch.Draw(
						weaponTile,
						dest,
						tempRectPtr,
						Color.White,
						aimRotation + MathHelper.PiOver2,
						tempRotPtr,
						SpriteEffects.None,
						1);
				}

				RenderPart(batch, ref dest, body, tileSheetBody, aimRotation);

				RenderPart(batch, ref dest, head, tileSheetHead, aimRotation);
			}
		}

		public float FeetMoveDifference
		{
			get { return System.Math.Abs(character.Rotation - feetRotation); }
		}

		public float AimRotRad
		{
			get { return aimRotation; }
			set
			{
				float angle = value;
				// Wraps any angle into 0 to 2π. For example, −1 becomes 2π−1. A value of exactly
				// 2π is left as it is.
				while (angle < 0)
					angle += MathHelper.TwoPi;
				while (angle > MathHelper.TwoPi)
					angle -= MathHelper.TwoPi;
				aimRotation = angle;
			}
		}

		public Vector2 AimDirection
		{
			get { return aimDirection; }
			set
			{
				aimDirection = value;

				// A zero direction turns the aim back toward the character's own rotation instead
				// of toward an angle computed from the vector.
				if (aimDirection != Vector2.Zero)
					aimRotationChange = RotateTo(CalculateAngle(value), aimRotation);
				else
					aimRotationChange = RotateTo(character.Rotation, aimRotation);
			}
		}

		protected PlayerInstance player;

		protected Vector2 aimDirection;

		protected Vector2 playerOffset = new Vector2(7, -7);
		protected Vector2 playerCenter = new Vector2(71, 57);

		private float feetRotation;

		private float aimRotation;
		private float aimRotationChange;
	}
}
