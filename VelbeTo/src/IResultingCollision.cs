/*
 * Exposes a character with rotate and move speeds, plus yes-or-no checks on a rotation value and
 * on a position against a camera.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using ZombieGameEditor;

    public interface IResultingCollision
    {
        Character Character { get; }

        float RotateSpeed { get; }

        float MoveSpeed { get; }

        bool CheckRotation(float value);

        bool CheckPosition(Camera camera, Vector2 position);
    }
}
