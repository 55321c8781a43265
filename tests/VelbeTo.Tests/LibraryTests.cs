/*
 * Exercises the editor data library with no game running. Small builders make a barrier with a
 * Stand animation, a two-block barrier, 20 by 20 squares and a map, and each test builds its own
 * objects from them, so tests share no state. Most tests copy an object with CopyWorldObject into
 * a fresh target. They then check what the copy carries over, which map cells hold its shapes, or
 * what an animation, spawner or content load leaves behind. LoadField writes private fields by
 * reflection. Shelf is a content manager that answers the Item sheet with a given dictionary, so
 * the game content loader runs without files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using ZombieGameEditor;

namespace VelbeTo.Tests
{
    /// <summary>
    /// The data library's calls: building and copying world objects, their collisions, frames and
    /// slides, and a map with its barriers and spawners.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// A crate gets one Stand slide on frame 4, a square bound at its center and a circle
        /// bound, and is then copied into a barrier standing at (300, 300) on the yard map. Both
        /// copied bounds must be registered in the map cell at that point, and the copy must keep
        /// the Stand animation with its single slide.
        /// </summary>
        [Fact]
        public void ACopyRebuildsTheBoundsOnItsMapAndKeepsTheSlides()
        {
            Barrier crate = Crate(4);
            crate.AddFrame(new Frame(4));
            crate.AddBoundsShape(Shape.ShapeType.rectangle, Square(0));
            crate.AddBoundsShape(Shape.ShapeType.circle, new[] { new Vector2(8, 0), Vector2.Zero });
            Map yard = Yard(null);

            // The target, not the source, supplies the position and the map that the copied bounds
            // are placed on.
            Barrier copy = (Barrier)crate.CopyWorldObject(new Barrier(new Vector2(300, 300), yard));

            Assert.Equal(2, copy.Bounds.Count);
            Assert.All(copy.Bounds, shape => Assert.Contains(shape, yard.collisionTileAt(300f, 300f).ContainedWorldShapes));
            Assert.Equal("Stand", copy.CurrentAnimation);
            Assert.Equal(new[] { 4 }, copy.Animations["Stand"].FrameOrder);
        }

        /// <summary>
        /// The object copied from is itself a copy of a crate whose single Stand slide shows frame
        /// 0; copying it once more must not change its own CurrentAnimation.
        /// </summary>
        [Fact]
        public void ACopyLeavesTheOriginalPlaying()
        {
            Barrier playing = (Barrier)Crate(0).CopyWorldObject(new Barrier(Vector2.Zero, null));

            playing.CopyWorldObject(new Barrier(Vector2.Zero, null));

            Assert.Equal("Stand", playing.CurrentAnimation);
        }

        /// <summary>
        /// An item on the yard gets one collision bound and one interactive bound, both a 20 by 20
        /// square at (300, 300). Removing each through its own Remove call must also take it out of
        /// the map cell, which is left with no shapes at all.
        /// </summary>
        [Fact]
        public void ARemovedBoundLeavesTheMapsCells()
        {
            Map yard = Yard(null);
            Item decoy = new Item(new Vector2(300, 300), yard);
            decoy.AddBoundsShape(Shape.ShapeType.rectangle, Square(0));
            decoy.AddInteractiveBoundsShape(Shape.ShapeType.rectangle, Square(0));

            // Single() also checks that each list held exactly one shape after the adds.
            decoy.RemoveBoundsShape(decoy.Bounds.Single());
            decoy.RemoveInteractiveBoundsShape(decoy.InteractiveBounds.Single());

            Assert.Empty(yard.collisionTileAt(300f, 300f).ContainedWorldShapes);
        }

        /// <summary>
        /// The offset is loaded privately as (3, -5) on a head part, and the copy made into a blank
        /// CharacterPart must report the same Offset.
        /// </summary>
        [Fact]
        public void ACharacterPartCopyKeepsItsOffset()
        {
            CharacterPart head = new CharacterPart(new Vector2(16, 16), "head", CharacterPart.PartType.Head);
            LoadField(head, "offset", new Vector2(3, -5));

            CharacterPart copy = (CharacterPart)head.CopyWorldObject(new CharacterPart());

            Assert.Equal(new Vector2(3, -5), copy.Offset);
        }

        /// <summary>
        /// Frames are added with ids 5 and then 0, and the current id is 5. The expected source
        /// rectangle starts at x 0, the column of the first frame added; taking the id itself as
        /// the column would give 5 × 32 = 160.
        /// </summary>
        [Fact]
        public void TheSourceRectIsTheColumnOfTheFrameWithTheCurrentId()
        {
            Barrier crate = Crate();
            crate.AddFrame(new Frame(5));
            crate.AddFrame(new Frame(0));
            crate.CurrentFrameID = 5;
            Rectangle source = Rectangle.Empty;
            Vector2 origin = Vector2.Zero;

            crate.FindActivityAnimation(ref source, ref origin);

            Assert.Equal(new Rectangle(0, 0, 32, 32), source);
        }

        /// <summary>
        /// With a 32 by 16 frame, the origin must come out as half of each side, (16, 8), rather
        /// than the top left corner.
        /// </summary>
        [Fact]
        public void AnEditorObjectTurnsAboutTheMiddleOfItsFrame()
        {
            Barrier crate = new Barrier(false, false, new Vector2(32, 16), "crate", false, 0);
            Rectangle source = Rectangle.Empty;
            Vector2 origin = Vector2.Zero;

            crate.FindActivityAnimation(ref source, ref origin);

            Assert.Equal(new Vector2(16, 8), origin);
        }

        /// <summary>
        /// Two barriers sit 5 pixels apart on the yard, each with blocks 40 pixels left and right
        /// of its center. Left's blocks span x 250–270 and 330–350, and the other's span 255–275
        /// and 335–355. Each of left's blocks therefore overlaps exactly one other block, and every
        /// check must return 2, including the third call after the first two.
        /// </summary>
        [Fact]
        public void EveryCheckFindsTheShapesHitThroughAllBounds()
        {
            Map yard = Yard(null);
            Barrier left = TwoBlocks(new Vector2(300, 300), yard);
            TwoBlocks(new Vector2(305, 300), yard);

            int rotated = left.CheckBoundsCollisionRot(0f).Count;
            // The check runs at the barrier's current center, so no movement is involved.
            int moved = left.CheckBoundsCollision(left.Center).Count;
            int again = left.CheckBoundsCollisionRot(0f).Count;

            Assert.Equal(new[] { 2, 2, 2 }, new[] { rotated, moved, again });
        }

        /// <summary>
        /// The colour passed with the shape must reach every world vertex of the circle, not just
        /// some of them.
        /// </summary>
        [Fact]
        public void ACircleBoundTakesItsColour()
        {
            Barrier barrel = Crate();

            barrel.AddBoundsShape(Shape.ShapeType.circle, new[] { new Vector2(10, 0), new Vector2(2, 0) }, Color.Red);

            Assert.All(barrel.Bounds.Single().WorldVertecies, vertex => Assert.Equal(Color.Red, vertex.Color));
        }

        /// <summary>
        /// A circle built from (2, 0) and the origin must have normals with equal absolute X and Y,
        /// so each one points along a diagonal.
        /// </summary>
        [Fact]
        public void ACirclesEdgesAreTheSidesOfItsSquare()
        {
            Shape circle = new Shape(Shape.ShapeType.circle, new[] { new Vector2(2, 0), Vector2.Zero }, Vector2.Zero);

            Assert.All(circle.Normals, normal => Assert.Equal(Math.Abs(normal.X), Math.Abs(normal.Y)));
        }

        /// <summary>
        /// The square spans -10 to 10 on both axes, and each ball is built from (5, 0) and the
        /// origin, placed at (±14, ±14). Each ball center lies 4 pixels out from a corner on both
        /// axes, or √32 ≈ 5.66 from the corner itself, while on either axis alone it is only 4 out.
        /// Collision must return zero both ways, square against ball and ball against square, at
        /// all four corners.
        /// </summary>
        [Fact]
        public void ACircleClearOfASquaresCornerIsNotPushed()
        {
            // The corners pass through Shape.OrderVertecies before the square is built, while the
            // circles take their two points as given.
            Shape square = new Shape(Shape.ShapeType.rectangle, Shape.OrderVertecies(Square(0)), Vector2.Zero);

            foreach (Vector2 corner in new[] { new Vector2(14, 14), new Vector2(-14, 14), new Vector2(-14, -14), new Vector2(14, -14) })
            {
                Shape ball = new Shape(Shape.ShapeType.circle, new[] { new Vector2(5, 0), Vector2.Zero }, corner);
                Assert.Equal(Vector2.Zero, square.Collision(ball));
                Assert.Equal(Vector2.Zero, ball.Collision(square));
            }
        }

        /// <summary>
        /// Stand shows frames 1, 0, 1, and removing the Frame with id 1 must drop both slides that
        /// showed it, leaving only the slide on frame 0.
        /// </summary>
        [Fact]
        public void RemovingAFrameTakesItOutOfTheAnimations()
        {
            Barrier crate = Crate(1, 0, 1);
            Frame one = new Frame(1);
            crate.AddFrame(new Frame(0));
            crate.AddFrame(one);

            crate.RemoveFrame(one);

            Assert.Equal(new[] { 0 }, crate.Animations["Stand"].FrameOrder);
        }

        /// <summary>
        /// From slides 1, 0, 1, removing number 2 must leave 1, 0, so the number is a zero-based
        /// slide index. A one-based count would have removed the 0 and left 1, 1.
        /// </summary>
        [Fact]
        public void RemoveSlideRemovesTheSlideAtItsNumber()
        {
            Barrier crate = Crate(1, 0, 1);

            crate.RemoveSlide("Stand", 2);

            Assert.Equal(new[] { 1, 0 }, crate.Animations["Stand"].FrameOrder);
        }

        /// <summary>
        /// The data manager lists a crate with a 20 by 20 bound, and the yard holds it only as a
        /// condensed entry at (250, 250). The map copy must build a placed barrier whose bound is
        /// centered there and registered in the copy's own cell. The same cell on the source map
        /// must stay empty.
        /// </summary>
        [Fact]
        public void AMapCopyPlacesItsBarriersInItsOwnCollisionTiles()
        {
            SystemDataManager data = new SystemDataManager("");
            Barrier crate = Crate();
            crate.AddBoundsShape(Shape.ShapeType.rectangle, Square(0));
            data.InteractiveBarriers.Add("crate", crate);
            Map yard = Yard(data);
            yard.AddCondensedBarrier(new CondensedWorldObject(0, new Vector2(250, 250), "crate", false, false, false, 0));

            Map copy = yard.CopyMap();

            ObjectShape placed = copy.InteractiveLayerBarriers.Single().Bounds.Single();
            Assert.Equal(new Vector2(250, 250), placed.Center);
            Assert.Contains(placed, copy.collisionTileAt(250f, 250f).ContainedWorldShapes);
            Assert.Empty(yard.collisionTileAt(250f, 250f).ContainedWorldShapes);
        }

        /// <summary>
        /// The data holds a plain item and a consumable medkit, and both names are made spawnable
        /// on a one-point spawner before SetLevel(0) runs. Afterwards only "decoy" may be offered.
        /// Spawning the decoy into the empty point must return null. Spawning the medkit into the
        /// now-filled point must return the displaced decoy and leave the medkit in the point, with
        /// no items left to spawn.
        /// </summary>
        [Fact]
        public void ASpawnerOffersItsLevelsItemsAndAConsumableTakesTheirPlace()
        {
            SystemDataManager data = new SystemDataManager("");
            data.Items.Add("decoy", new Item(new Vector2(16, 16), "decoy", false, 1, "zomzom"));
            data.Items.Add("medkit", new Item(new Vector2(16, 16), "medkit", false, 1, consumableEffects.SelfBonus, consumableType.Life, 25, 0));
            Spawner spawner = new Spawner();
            SpawnPoint point = new SpawnPoint(new Rectangle(0, 0, 32, 32));
            spawner.AddSpawnpoint(point);
            spawner.NumItemsToSpawn = 1;
            spawner.AddSpawnableObject("decoy");
            spawner.AddSpawnableObject("medkit");
            Item decoy = (Item)data.Items["decoy"].CopyWorldObject(new Item(Vector2.Zero, null));
            Item medkit = (Item)data.Items["medkit"].CopyWorldObject(new Item(Vector2.Zero, null));

            spawner.SetLevel(0, data);

            Assert.Equal(new[] { "decoy" }, spawner.SpawnableObjects);
            Assert.Null(spawner.Spawn(point, decoy));
            Assert.Same(decoy, spawner.Spawn(point, medkit));
            Assert.Same(medkit, point.ContainedItem);
            Assert.Equal(0, spawner.SpawnTHISManyItems);
        }

        /// <summary>
        /// Three points are set up, the first filled with a decoy, and then the filled and the
        /// empty one are removed, leaving only kept. Eight random picks must all return kept, and
        /// the filled-point picker must return it too. The decoy must lose its link to the removed
        /// point.
        /// </summary>
        [Fact]
        public void ARemovedSpawnPointIsOfferedNoMore()
        {
            Spawner spawner = new Spawner();
            SpawnPoint filled = new SpawnPoint(new Rectangle(0, 0, 32, 32));
            SpawnPoint empty = new SpawnPoint(new Rectangle(64, 0, 32, 32));
            SpawnPoint kept = new SpawnPoint(new Rectangle(128, 0, 32, 32));
            spawner.AddSpawnpoint(filled);
            spawner.AddSpawnpoint(empty);
            spawner.AddSpawnpoint(kept);
            Item decoy = (Item)new Item(new Vector2(16, 16), "decoy", false, 1, "zomzom").CopyWorldObject(new Item(Vector2.Zero, null));
            spawner.Spawn(filled, decoy);

            spawner.RemoveSpawnpoint(filled);
            spawner.RemoveSpawnpoint(empty);

            Random random = new Random(1);
            // Seeding the generator with 1 makes the picks the same on every run.
            Assert.All(Enumerable.Range(0, 8), i => Assert.Same(kept, spawner.GetRandomSpawnPoint(random)));
            Assert.Same(kept, spawner.GetRandomFilledSpawnPoint(random));
            Assert.Null(decoy.SpawnPointOwner);
        }

        /// <summary>
        /// With numBulletsOnPickUp loaded as 12 on the original, the copy's current ammo must start
        /// at 12, and the original's NumBulletsOnPickUp must read the same value.
        /// </summary>
        [Fact]
        public void ACopiedWeaponsClipStartsWithTheBulletsOnPickUp()
        {
            Item pistol = new Item(new Vector2(16, 16), "pistol", false, 1, weaponAttackType.Projectile, 10, 30, false, 300, 5, 20,
                0, 0, 8, 3, 64, "Stand", "Walk", "Throw", "Fire", new Vector2(4, 4));
            LoadField(pistol, "numBulletsOnPickUp", 12);

            Item copy = (Item)pistol.CopyWorldObject(new Item(Vector2.Zero, null));

            Assert.Equal(12, copy.WEAPONCurrentAmmo);
            Assert.Equal(copy.WEAPONCurrentAmmo, pistol.NumBulletsOnPickUp);
        }

        /// <summary>
        /// A pistol, its copy under the name "twin" and the same copy under "pistol_Bullet" go
        /// through the game content loader via Shelf. Each of the three names must get an entry in
        /// ItemTileSheets. The keys are sorted so the comparison does not depend on dictionary
        /// order.
        /// </summary>
        [Fact]
        public void WeaponsSharingABulletOrNamedLikeItLoad()
        {
            Item pistol = new Item(new Vector2(16, 16), "pistol", false, 1, weaponAttackType.Projectile, 10, 30, false, 300, 5, 20,
                0, 0, 8, 3, 64, "Stand", "Walk", "Throw", "Fire", new Vector2(4, 4));
            Item twin = (Item)pistol.CopyWorldObject(new Item(Vector2.Zero, null));

            SystemDataManager data = XboxContentLoader.LoadGameContent(new Shelf(new Dictionary<string, SWorldObject>
                { { "pistol", new SWorldObject(pistol) }, { "twin", new SWorldObject(twin) }, { "pistol_Bullet", new SWorldObject(twin) } }), "Content");

            Assert.Equal(new[] { "pistol", "pistol_Bullet", "twin" }, data.ItemTileSheets.Keys.OrderBy(key => key));
        }

        /// <summary>
        /// A 32 by 32 editor barrier whose Stand animation shows the given frame ids.
        /// </summary>
        private static Barrier Crate(params int[] standSlides)
        {
            // For each given id, one Stand slide is added and then set to that id, so Crate(1, 0,
            // 1) shows frames 1, 0, 1 and Crate() adds no slides.
            Barrier crate = new Barrier(false, false, new Vector2(32, 32), "crate", false, 0);
            for (int i = 0; i < standSlides.Length; i++)
            {
                crate.AddSlide("Stand");
                crate.ChangeSlidesFrame("Stand", i, standSlides[i]);
            }
            return crate;
        }

        /// <summary>
        /// A barrier on the map with two 20 by 20 blocks, 40 left and 40 right of its center.
        /// </summary>
        private static Barrier TwoBlocks(Vector2 center, Map map)
        {
            Barrier blocks = new Barrier(center, map);
            // Square(-40) spans x -50 to -30 and Square(40) spans 30 to 50, both from -10 to 10 on
            // y, so the two blocks of one barrier are 60 pixels apart and never touch.
            blocks.AddBoundsShape(Shape.ShapeType.rectangle, Square(-40));
            blocks.AddBoundsShape(Shape.ShapeType.rectangle, Square(40));
            return blocks;
        }

        private static Vector2[] Square(float x)
        {
            // These are the corners of a 20 by 20 square centered at (x, 0), listed in order
            // around its edge.
            return new[] { new Vector2(x - 10, -10), new Vector2(x + 10, -10), new Vector2(x + 10, 10), new Vector2(x - 10, 10) };
        }

        /// <summary>
        /// 640 by 640 pixels in 200-pixel collision cells.
        /// </summary>
        private static Map Yard(SystemDataManager data)
        {
            return new Map(32, 32, 20, 20, 200, 200, "yard", data);
        }

        /// <summary>
        /// Content whose Item sheet holds the given items, every other sheet empty and every
        /// texture null.
        /// </summary>
        private class Shelf : ContentManager
        {
            /// <summary>
            /// This dictionary is handed back unchanged for every Item sheet request.
            /// </summary>
            private readonly Dictionary<string, SWorldObject> items;

            public Shelf(Dictionary<string, SWorldObject> items) : base(new GameServiceContainer())
            {
                this.items = items;
            }

            /// <summary>
            /// A generic T can't be cast straight from the dictionary, so the cast goes through
            /// object, and it throws InvalidCastException if the Item sheet is asked for as any
            /// other type. Every other asset must be a Texture2D or a type with a public
            /// parameterless constructor, or Activator.CreateInstance throws.
            /// </summary>
            public override T Load<T>(string assetName)
            {
                if (assetName.EndsWith("/Item"))
                {
                    return (T)(object)items;
                }
                return typeof(T) == typeof(Texture2D) ? default(T) : Activator.CreateInstance<T>();
            }
        }

        /// <summary>
        /// Sets a private field as the content reader does when it loads the object.
        /// </summary>
        private static void LoadField(object target, string field, object value)
        {
            // With these flags, GetField finds only instance fields visible on the runtime type,
            // which excludes private fields declared on a base class. A misspelt name or such a
            // base-class field makes it return null, and SetValue then throws
            // NullReferenceException.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }
    }
}
