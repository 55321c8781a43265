/*
 * Models a 2D triangle, rectangle or circle for XNA drawing and overlap tests, keeping every
 * vertex relative to a center point so that moving the shape only changes that point. The
 * constructors check the vertex count, then build edge vectors, unit edge normals and a triangle
 * list for drawing. Rotate (for polygons) and the serializer's shape-type setter rebuild the same
 * derived arrays, and normals are always rebuilt after the edge vectors they come from. A circle
 * is stored as four rim points on the axes plus a fifth entry holding its offset from the center.
 * DistanceTo and Collision compare shapes through those edges and normals, writing into scratch
 * fields that the two methods share. Static helpers project vectors and sort three or four points
 * into a fixed winding.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Content;

namespace ZombieGameEditor
{
    /// <summary>
    /// Positions in vertexs are local to center. The other arrays (vectors, normalVectors,
    /// drawableVertexs) are computed copies that stay unchanged until the matching Set method runs
    /// again. The content serializer reaches the fields only through the private s-prefixed
    /// properties.
    /// </summary>
    [Serializable]
    public class Shape
    {

        #region fields
            //used to contain the verticies
        [ContentSerializerIgnore]
        private VertexPositionColor[] vertexs;

            //vectors between cordinates
        [ContentSerializerIgnore]
        private Vector3[] vectors;
        /// <summary>
        /// Unit normal for the edge in vectors at the same index, made by turning the edge (x, y)
        /// into (-y, x). For a circle it has four entries, like vectors.
        /// </summary>
        [ContentSerializerIgnore]
        private Vector3[] normalVectors;
        
            //the position
        [ContentSerializerIgnore]
        protected Vector2 center;
        
            //the acctual verticies that will be drawn, compiled in with the ShapeType
        [ContentSerializerIgnore]
        private VertexPositionColor[] drawableVertexs;
        /// <summary>
        /// World-space copies, each local vertex plus center. For a circle only the four rim points
        /// are returned, leaving out the offset entry at index 4, and each is also shifted by that
        /// offset. With center (10,0), offset (1,0) and radius 5, the first point is (16,0).
        /// </summary>
        [ContentSerializerIgnore]
        public VertexPositionColor[] WorldVertecies {
            get {
                VertexPositionColor[] vertices;

                if (thisShapeType != ShapeType.circle) {
                    vertices = new VertexPositionColor[this.vertexs.Length];
                    for (int i = 0; i < this.vertexs.Length; i++) {
                        vertices[i] = new VertexPositionColor(this.vertexs[i].Position + new Vector3(this.center, 0), this.vertexs[i].Color);
                    }
                }
                else {
                    vertices = new VertexPositionColor[this.vertexs.Length - 1];
                    for (int i = 0; i < vertices.Length; i++) {
                        vertices[i] = new VertexPositionColor(this.vertexs[i].Position + new Vector3(this.center, 0) + this.vertexs[4].Position, vertexs[i].Color);
                    }
                }
                return vertices;
            }
        }
        /// <summary>
        /// Local 2D positions of every stored vertex, with z dropped and no center added. For a
        /// circle this includes the offset at index 4 as a fifth entry.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2[] Vertecies {
            get {
                Vector2[] vectors = new Vector2[vertexs.Length];
                for (int i = 0; i < vertexs.Length; i++) {
                    vectors[i] = new Vector2(vertexs[i].Position.X, vertexs[i].Position.Y);
                }
                return vectors;
            }
        }
            //for serializer
        [ContentSerializer]
        private VertexPositionColor[] sVertexs {
            get {
                return vertexs;
            } set {
                vertexs = value;
            }
        }
        [ContentSerializer]
        private Vector3[] sVectors {
            get {
                return vectors;
            } set {
                vectors = value;
            }
        }
        [ContentSerializer]
        private Vector3[] sNormalVectors {
            get {
                return normalVectors;
            } set {
                normalVectors = value;
            }
        }
        [ContentSerializer]
        private Vector2 sCenter {
            get {
                return center;
            } set {
                center = value;
            }
        }
        [ContentSerializer]
        private int sNumPrimitives {
            get {
                return numPrimitives;
            } set {
                numPrimitives = value;
            }
        }
        /// <summary>
        /// Setting the type also rebuilds drawableVertexs and normalVectors. So vertexs,
        /// numPrimitives, vectors and normalVectors must already hold their values when this setter
        /// runs: the circle drawable list reads numPrimitives and vertexs[0], and SetNormals writes
        /// into the existing normalVectors array.
        /// </summary>
        [ContentSerializer]
        private ShapeType sThisShapeType {
            get {
                return thisShapeType;
            } set {
                thisShapeType = value;
                SetDrawableVertecies();
                SetNormals();
            }
        }


        /// <summary>
        /// Translates the cached triangle list by center, and for a circle also by its offset in
        /// vertexs[4], each time it is read. It reflects the vertices as of the last
        /// SetDrawableVertecies call, not the current vertexs.
        /// </summary>
        [ContentSerializerIgnore]
        public VertexPositionColor[] DrawableVertecies {
            get {
                VertexPositionColor[] vertices = new VertexPositionColor[this.drawableVertexs.Length];
                if (thisShapeType != ShapeType.circle) {
                    for (int i = 0; i < this.drawableVertexs.Length; i++) {
                        vertices[i] = new VertexPositionColor(this.drawableVertexs[i].Position + new Vector3(this.center, 0), this.drawableVertexs[i].Color);
                    }
                }
                else {
                    for (int i = 0; i < this.drawableVertexs.Length; i++) {

                        vertices[i] = new VertexPositionColor(this.drawableVertexs[i].Position + new Vector3(this.center, 0) + this.vertexs[4].Position, this.drawableVertexs[i].Color);
                    }
                }
                return vertices;
            }
        }
        /// <summary>
        /// The getter reads only the first vertex. The setter first paints the indices both arrays
        /// share, then the extra drawable entries (6 against 4 for a rectangle, 96 against 5 for a
        /// circle). It therefore needs drawableVertexs to be at least as long as vertexs, which
        /// holds for all three shape types.
        /// </summary>
        [ContentSerializerIgnore]
        public Color Color {
            get {
                return vertexs[0].Color;
            }
            set {
                for (int i = 0; i < vertexs.Length; i++) {
                    vertexs[i].Color = value;
                    drawableVertexs[i].Color = value;
                }
                for (int i = vertexs.Length; i < drawableVertexs.Length; i++) {
                    drawableVertexs[i].Color = value;
                }
            }
        }
        /// <summary>
        /// Triangle count for drawing, as set by the constructors: 1 for a triangle, 2 for a
        /// rectangle, 32 for a circle.
        /// </summary>
        [ContentSerializerIgnore]
        public int NumPrimitives {
            get {
                return this.numPrimitives;
            }
        }
        [ContentSerializerIgnore]
        public Vector3[] Normals {
            get {
                return this.normalVectors;
            }
        }
        /// <summary>
        /// Only this point changes when the shape moves. Every stored vertex is local to it, so no
        /// derived array needs rebuilding after a set.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Center {
            get {
                return this.center;
            }
            set {
                this.center = value;
            }
        }
        [ContentSerializerIgnore]
        public ShapeType ThisShapeType {
            get {
                return this.thisShapeType;
            }
        }
        /// <summary>
        /// Set only by the constructors and the serializer. The circle drawable list sizes itself
        /// from it, so it must be set before SetDrawableVertecies runs.
        /// </summary>
        [ContentSerializerIgnore]
        private int numPrimitives;
        
            //to determin what the shape should look like, reference the patterns below to see all
        [ContentSerializerIgnore]
        private ShapeType thisShapeType;
        //temaraly holders

        //temp values used in the methods below to eliminate the need to create a new variable each time one is called
        Vector2 distance = Vector2.Zero;

        /// <summary>
        /// Scratch values kept as fields so DistanceTo and Collision can reuse them between calls.
        /// Both methods write shared1Vec3. The returned Vector2 is a struct copy, so a caller's
        /// result is not changed by later calls.
        /// </summary>
        Vector2 shared1Vec2 = new Vector2();

        Vector3 shared1Vec3 = new Vector3();
        Vector3 shared2Vec3 = new Vector3();
        Vector2 prjVec = new Vector2();
        Vector3 normal = new Vector3();
        Vector3 center1 = new Vector3();
        Vector3 center2 = new Vector3();
        Vector3 prjVec3 = new Vector3();
        Vector3 distanceToCenter = new Vector3();
        #endregion

        #region functions
            #region constructors


        /// <summary>
        /// Takes raw points relative to origin: three for a triangle, four for a rectangle, or two
        /// for a circle. For a circle the first point's length is the radius and the second point
        /// is the circle's offset from origin. Any other count for the chosen type throws.
        /// </summary>
        public Shape(ShapeType shape, Vector2[] vertices, Color color, Vector2 origin) {

            #region initVerticies
            this.vertexs = new VertexPositionColor[vertices.Length];

            this.vectors = new Vector3[vertices.Length];

            this.normalVectors = new Vector3[vertices.Length];

            // Every vertex starts with z = 0 and the given color.
            for (int i = 0; i < vertices.Length; i++) {
                this.vertexs[i] = new VertexPositionColor(new Vector3(vertices[i], 0), color);
            }
            #endregion

            #region shapeConditions
            if (shape == ShapeType.triangle) {
                numPrimitives = 1;
                if (this.vertexs.Length != 3) {
                    throw new Exception("expecting three vertices");
                }
            }
            else if (shape == ShapeType.rectangle) {
                numPrimitives = 2;
                if (this.vertexs.Length != 4) {
                    throw new Exception("expecting four vertices");
                }
            }
            else if (shape == ShapeType.circle) {
                numPrimitives = 32;
                if (this.vertexs.Length != 2) {
                    throw new Exception("expecting two vertices");
                }
                // The two input points are replaced by four rim points on the axes. For input
                // (3,4) and (1,0) the radius is 5, giving (5,0), (0,-5), (-5,0), (0,5), with
                // offset (1,0) at index 4. The edge and normal arrays shrink to four so they cover
                // only the rim points.
                float radius = this.vertexs[0].Position.Length();
                Vector3 circleOffset = this.vertexs[1].Position;
                this.vertexs = new VertexPositionColor[5];
                this.vectors = new Vector3[4];
                this.normalVectors = new Vector3[4];
                this.vertexs[0] = new VertexPositionColor(new Vector3(radius, 0, 0), color);
                this.vertexs[1] = new VertexPositionColor(new Vector3(0, -radius, 0), color);
                this.vertexs[2] = new VertexPositionColor(new Vector3(-radius, 0, 0), color);
                this.vertexs[3] = new VertexPositionColor(new Vector3(0, radius, 0), color);
                this.vertexs[4] = new VertexPositionColor(circleOffset, color);
            }
            #endregion

            #region intlization
            // Order matters here. The type must be set before the Set methods branch on it, and
            // setVectors must run before SetNormals because normals are built from the edge
            // vectors. numPrimitives, set above, sizes the circle drawable list.
            this.thisShapeType = shape;
            setVectors();
            SetDrawableVertecies();
            this.center = origin;
            SetNormals();
            #endregion
        }


            //without specifying a color it is defaulted to white
        public Shape(ShapeType shape, Vector2[] vertices, Vector2 origin) {
            #region initVerticies
            // Same checks and steps as the constructor above, with every vertex white.
            this.vertexs = new VertexPositionColor[vertices.Length];

            this.vectors = new Vector3[vertices.Length];

            this.normalVectors = new Vector3[vertices.Length];

            for (int i = 0; i < vertices.Length; i++) {
                this.vertexs[i] = new VertexPositionColor(new Vector3(vertices[i], 0), Color.White);
            }
            #endregion

            #region shapeConditions
            if (shape == ShapeType.triangle) {
                numPrimitives = 1;
                if (this.vertexs.Length != 3) {
                    throw new Exception("expecting three vertices");
                }
            }
            else if (shape == ShapeType.rectangle) {
                numPrimitives = 2;
                if (this.vertexs.Length != 4) {
                    throw new Exception("expecting four vertices");
                }
            }
            else if (shape == ShapeType.circle) {
                numPrimitives = 32;
                if (this.vertexs.Length != 2) {
                    throw new Exception("expecting two vertices");
                }
                float radius = this.vertexs[0].Position.Length();
                Vector3 circleOffset = this.vertexs[1].Position;
                this.vertexs = new VertexPositionColor[5];
                this.vectors = new Vector3[4];
                this.normalVectors = new Vector3[4];
                this.vertexs[0] = new VertexPositionColor(new Vector3(radius, 0, 0), Color.White);
                this.vertexs[1] = new VertexPositionColor(new Vector3(0, -radius, 0), Color.White);
                this.vertexs[2] = new VertexPositionColor(new Vector3(-radius, 0, 0), Color.White);
                this.vertexs[3] = new VertexPositionColor(new Vector3(0, radius, 0), Color.White);
                this.vertexs[4] = new VertexPositionColor(circleOffset, Color.White);
            }
            #endregion

            #region intlization
            this.thisShapeType = shape;
            // center is stored before the Set methods here, unlike in the constructor above. None
            // of them reads center, so the result is the same.
            this.center = origin;
            setVectors();
            SetDrawableVertecies();
            SetNormals();
            #endregion
        }


            //reqierd by serilizer
        public Shape() {
            //empty constructor
        }

            #endregion constructors

            #region properties

                #region changingProperties
        /// <summary>
        /// Turns every polygon vertex about the local origin, the shape's center, by rotation
        /// radians. It then refreshes the cached triangle list, edges and normals, because they are
        /// copies derived from vertexs.
        /// </summary>
        public void Rotate(float rotation) {
            float tempx, tempy;
            float rotationRadians = rotation;
            if (thisShapeType != ShapeType.circle) {
                for (int i = 0; i < vertexs.Length; i++) {
                    tempx = vertexs[i].Position.X;
                    tempy = vertexs[i].Position.Y;
                    // Both new coordinates come from tempx and tempy, so writing Y first does not
                    // leak into X. Example: a vertex at (1,0) turned by π/2 becomes (0,1).
                    vertexs[i].Position.Y = (float)(Math.Sin(rotationRadians) * tempx + Math.Cos(rotationRadians) * tempy);
                    vertexs[i].Position.X = (float)(Math.Cos(rotationRadians) * tempx - Math.Sin(rotationRadians) * tempy);
                }
                SetDrawableVertecies();
                setVectors();
                SetNormals();
            }
            else {
                // For a circle only the offset at index 4 moves, so the circle swings around
                // center. Its rim points, edges and drawable list stay as they were.
                tempx = vertexs[4].Position.X;
                tempy = vertexs[4].Position.Y;
                vertexs[4].Position.Y = (float)(Math.Sin(rotationRadians) * tempx + Math.Cos(rotationRadians) * tempy);
                vertexs[4].Position.X = (float)(Math.Cos(rotationRadians) * tempx - Math.Sin(rotationRadians) * tempy);
            }
        }
                #endregion changingProperties

                #region gettingProperties

        /// <summary>
        /// Returns the vector from positionToCheckFrom to the nearest part of the shape. The result
        /// is zero when no polygon edge has the point on its normal side, or when the point lies
        /// within a circle's radius. For a polygon, the last edge that has the point on its normal
        /// side decides whether the nearest part is a corner or the edge itself.
        /// </summary>
        public Vector2 DistanceTo(Vector2 positionToCheckFrom) {
            bool insideWidth = false, below = false;
            this.distance.X = 0;
            this.distance.Y = 0;
            int shortest = -1;
            //calculate
            if (thisShapeType != ShapeType.circle) {

                shared1Vec3.X = positionToCheckFrom.X;
                shared1Vec3.Y = positionToCheckFrom.Y;
                shared1Vec3.Z = 0;

                shared2Vec3.X = this.Center.X;
                shared2Vec3.Y = this.Center.Y;
                shared2Vec3.Z = 0;


                // offset runs from world vertex i to the point. Its projection on edge i shows
                // where along the edge the point falls. At or past the edge length, the next
                // vertex is nearest; at or before zero, vertex i is nearest; in between, the edge
                // itself is nearest, which clears insideWidth.
                for (int i = 0; i < this.vertexs.Length; i++) {
                    Vector3 offset = shared1Vec3 - (shared2Vec3 + this.vertexs[i].Position);
                    below = Projection(normalVectors[i], offset) > 0;                                                                                                                                                  //if the position is on the side of the normalVector be should caculate the next conditions
                    if (below) {
                        float edgeLength = Projection(vectors[i], offset);
                        insideWidth = true;
                        if (edgeLength >= this.vectors[i].Length()) {
                            shortest = i + 1;
                        }
                        else if (edgeLength <= 0) {
                            shortest = i;
                        }
                        else {
                            shortest = i;
                            insideWidth = false;
                        }
                        // Edge i ends at vertex i+1, which wraps to vertex 0 after the last edge.
                        if (shortest == this.vertexs.Length) {
                            shortest = 0;
                        }

                    }
                }
                // insideWidth set means a corner won, so the result is that corner's world
                // position minus the point.
                if (insideWidth) {
                    distance.X = this.Center.X + vertexs[shortest].Position.X - positionToCheckFrom.X;
                    distance.Y = this.Center.Y + vertexs[shortest].Position.Y - positionToCheckFrom.Y;
                }
                else if (shortest == -1) {
                    distance.X = 0;
                    distance.Y = 0;
                }
                else {
                    // Perpendicular part of the vector from the point to edge shortest. Example:
                    // edge from (0,0) to (4,0) with normal (0,1), center at origin, point (2,3).
                    // The edge projection is 2, inside the length 4, so this gives (0,-3).
                    Vector3 projecter = ProjectionVector(normalVectors[shortest], shared2Vec3 + vertexs[shortest].Position - shared1Vec3);
                    distance.X = projecter.X;
                    distance.Y = projecter.Y;
                }

            }
            else {
                // Circle: start from the vector to the circle's world center (center plus offset),
                // then shorten it by the radius.
                distance.X = center.X + vertexs[4].Position.X - positionToCheckFrom.X;
                distance.Y = center.Y + vertexs[4].Position.Y - positionToCheckFrom.Y;

                // The factor 1 - r/|d| scales d down to the rim: radius 5 and d = (10,0) give 0.5
                // and (5,0). A point inside the circle makes the factor negative and yields zero.
                // A point exactly at the center divides by zero, which for a nonzero radius gives
                // negative infinity and also yields zero.
                float scewedHypotenuse = 1 - vertexs[0].Position.Length() / distance.Length();
                if (scewedHypotenuse < 0) {
                    distance.X = 0;
                    distance.Y = 0;
                }
                else {
                    distance = Vector2.Multiply(distance, scewedHypotenuse);
                }
            }

            return distance;
        }

                #endregion gettingProperties

            #endregion properties

            #region methods
        #region updateVertices

        /// <summary>
        /// Tests this shape against another on separating axes and returns the smallest push found.
        /// The result is zero when both are the same object or when some axis separates them. Two
        /// circles are compared by center distance. Otherwise each polygon in the pair supplies
        /// axes, and a circle lying beyond a polygon corner gets an extra distance test from that
        /// corner.
        /// </summary>
        public Vector2 Collision(Shape shape) {
            prjVec.X = 0;
            prjVec.Y = 0;
            // A shape never collides with itself.
            if (shape != this) {
                normal.X = 0;
                normal.Y = 0;
                normal.Z = 0;
                center1.X = 0;
                center1.Y = 0;
                center1.Z = 0;
                center2.X = 0;
                center2.Y = 0;
                center2.Z = 0;
                prjVec3.X = 0;
                prjVec3.Y = 0;
                prjVec3.Z = 0;

                int positiveProjection, negitiveProjection, projected;
                float totalProjection, projection1, projection2, shortdistance, maxpossible, closest;
                // Each pass puts one shape in the shape1 slot, whose edges give the axes, and
                // projected indexes the other one. The first pass always uses this shape as
                // shape1.
                Shape[] shapes = new Shape[2];
                shapes[0] = this;
                shapes[1] = shape;
                bool positionIsProjectedOnVector = false;
                int corner = -1;
                for (int shape1 = 0; shape1 < 2; shape1++) {
                    //shape1 is the primary shape to be tested				shape2 is the shape that will be compared
                    if (shapes[shape1] == this) {
                        projected = 1;
                    }
                    else {
                        projected = 0;
                    }
                    //condition1
                    if (thisShapeType == ShapeType.circle && projected == 1 && shapes[1].thisShapeType == ShapeType.circle) {
                        // Both circles: the overlap is the sum of radii minus the center distance,
                        // pushed along the line from the other circle's center toward this one's.
                        // Radii 3 and 2 with centers 4 apart give a push of length 1. The method
                        // returns at once.
                        center1.X = center.X + vertexs[4].Position.X;
                        center1.Y = center.Y + vertexs[4].Position.Y;
                        center1.Z = vertexs[4].Position.Z;
                        center2.X = shapes[projected].center.X + shapes[projected].vertexs[4].Position.X;
                        center2.Y = shapes[projected].center.Y + shapes[projected].vertexs[4].Position.Y;
                        center2.Z = shapes[projected].vertexs[4].Position.Z;
                        maxpossible = (Math.Abs(vertexs[0].Position.Length()) + Math.Abs(shapes[projected].vertexs[0].Position.Length()));
                        shortdistance = Math.Abs((center2 - center1).Length());
                        if (shortdistance < maxpossible) {
                            prjVec3 = ((center1 - center2) / shortdistance) * (maxpossible - shortdistance);
                        }
                        else {
                            prjVec3.X = 0;
                            prjVec3.Y = 0;
                        }
                        prjVec.X = prjVec3.X;
                        prjVec.Y = prjVec3.Y;
                        return prjVec;
                    }
                    else {
                        // A circle supplies no axes of its own, so a circle in the shape1 slot is
                        // skipped.
                        if (shapes[shape1].thisShapeType != ShapeType.circle) {

                            for (int i = 0; i < shapes[shape1].vertexs.Length; i++) {
                                totalProjection = 0;
                                projection2 = 0;
                                projection1 = 0;
                                positiveProjection = 0;
                                negitiveProjection = 0;
                                // The axis used for edge i is the normal stored for the next edge,
                                // wrapping to the first.
                                if (i + 1 < shapes[shape1].normalVectors.Length) {
                                    normal = shapes[shape1].normalVectors[i + 1];
                                }
                                else {
                                    normal = shapes[shape1].normalVectors[0];
                                }
                                if (shapes[projected].thisShapeType != ShapeType.circle) {
                                    // Polygon against polygon: the sum of the positive projections
                                    // of the other shape's edges is its full width along the axis.
                                    // projection1 starts with the last edge so the first
                                    // comparison sees the wrap-around pair.
                                    projection1 = Projection(normal, shapes[projected].vectors[shapes[projected].vectors.Length - 1]);
                                    for (int v = 0; v < shapes[projected].vectors.Length; v++) {

                                        projection2 = Projection(normal, shapes[projected].vectors[v]);

                                        if (projection2 > 0) {

                                            totalProjection += projection2;
                                        }
                                        // A change from non-positive to positive marks vertex v as
                                        // the lowest point on the axis. A change from non-negative
                                        // to negative marks vertex v as the highest.
                                        if (projection1 <= 0 && projection2 > 0) {

                                            positiveProjection = v;
                                        }
                                        else if (projection1 >= 0 && projection2 < 0) {

                                            negitiveProjection = v;
                                        }
                                        projection1 = projection2;
                                    }
                                    shared1Vec3.X = shapes[projected].center.X;
                                    shared1Vec3.Y = shapes[projected].center.Y;
                                    shared1Vec3.Z = 0;
                                    // center2 is the world-space midpoint between those lowest and
                                    // highest vertices, used as the other shape's middle along the
                                    // axis.
                                    center2 = (shared1Vec3 + shapes[projected].vertexs[negitiveProjection].Position - (shared1Vec3 + shapes[projected].vertexs[positiveProjection].Position)) / 2 + (shared1Vec3 + shapes[projected].vertexs[positiveProjection].Position);
                                    // Sum of the two half-widths: half of edge i's projection on
                                    // the axis plus half the other shape's width. A gap between
                                    // the middles smaller than this means the shapes overlap on
                                    // this axis.
                                    maxpossible = Math.Abs(Projection(normal, shapes[shape1].vectors[i]) / 2) + Math.Abs(totalProjection) / 2;
                                }
                                else {
                                    // Polygon against circle: the circle's middle is its world
                                    // center, and its half-width on any axis is its radius.
                                    center2.X = shapes[projected].center.X + shapes[projected].vertexs[4].Position.X;
                                    center2.Y = shapes[projected].center.Y + shapes[projected].vertexs[4].Position.Y;
                                    center2.Z = shapes[projected].vertexs[4].Position.Z;
                                    maxpossible = Math.Abs(Projection(normal, shapes[shape1].vectors[i]) / 2) + Math.Abs(shapes[projected].vertexs[0].Position.Length());

                                    prjVec3 = center2 - (new Vector3(shapes[shape1].Center, 0) + shapes[shape1].vertexs[i].Position);
                                    // Records whether the circle lies beyond a corner of the
                                    // polygon, so that corner can be tested by distance
                                    // afterwards; only an edge the circle lies outside of sets or
                                    // clears the record.
                                    if (Projection(shapes[shape1].normalVectors[i], prjVec3) >= 0) {

                                        projection1 = Projection(shapes[shape1].vectors[i], prjVec3);
                                        positionIsProjectedOnVector = true;
                                        if (projection1 >= shapes[shape1].vectors[i].Length()) {
                                            corner = i + 1;
                                        }
                                        else if (projection1 <= 0) {
                                            corner = i;
                                        }
                                        else {
                                            positionIsProjectedOnVector = false;
                                        }
                                        if (corner == shapes[shape1].vertexs.Length) {
                                            corner = 0;
                                        }
                                    }
                                }
                                shared1Vec3.X = shapes[shape1].center.X;
                                shared1Vec3.Y = shapes[shape1].center.Y;
                                shared1Vec3.Z = 0;
                                // center1 is the midpoint of edge i's extent along the axis,
                                // measured from world vertex i.
                                center1 = shared1Vec3 + shapes[shape1].vertexs[i].Position + ProjectionVector(normal, shapes[shape1].vectors[i]) / 2;
                                // Gap between the two middles along the axis.
                                shortdistance = Math.Abs(Projection(normal, center2 - center1));

                                // On overlap the push has length maxpossible - shortdistance. It
                                // runs along the axis from the other shape's middle toward this
                                // shape's, whichever slot this shape holds. When the middles
                                // coincide on the axis, the axis itself gives the direction.
                                if (shortdistance < maxpossible) {
                                    if (projected == 1) {

                                        prjVec3 = ProjectionVector(normal, center1 - center2);
                                    }
                                    else {
                                        prjVec3 = ProjectionVector(normal, center2 - center1);
                                    }
                                    if (prjVec3 == Vector3.Zero) {
                                        prjVec3 = (maxpossible - shortdistance) * normal;
                                    }
                                    else {
                                        prjVec3 = (maxpossible - shortdistance) * (prjVec3 / prjVec3.Length());
                                    }

                                }
                                else {
                                    // Separated on this axis, so the push is zero. Zero is then
                                    // kept, because later values replace the result only when
                                    // shorter.
                                    prjVec3 = Vector3.Zero;
                                }
                                // The first axis tested seeds the result. That is i == 0 of the
                                // first pass, or i == 0 when the other shape is a circle, which
                                // occurs only in the single pass testing a polygon against a
                                // circle. After that only a shorter push replaces it.
                                if ((i == 0 && projected == 1) || (shapes[projected].thisShapeType == ShapeType.circle && i == 0) || prjVec3.Length() < prjVec.Length()) {
                                    prjVec.X = prjVec3.X;
                                    prjVec.Y = prjVec3.Y;
                                }

                            }
                            // The circle lies beyond polygon corner `corner`. The corner is tested
                            // by distance: the shapes overlap when it is closer to the circle's
                            // center than the radius.
                            if (positionIsProjectedOnVector) {
                                center1.X = shapes[projected].center.X + shapes[projected].vertexs[4].Position.X;
                                center1.Y = shapes[projected].center.Y + shapes[projected].vertexs[4].Position.Y;
                                center1.Z = shapes[projected].vertexs[4].Position.Z;

                                center2.X = shapes[shape1].center.X + shapes[shape1].vertexs[corner].Position.X;
                                center2.Y = shapes[shape1].center.Y + shapes[shape1].vertexs[corner].Position.Y;
                                center2.Z = shapes[shape1].vertexs[corner].Position.Z;
                                normal = center1 - center2;

                                shortdistance = normal.Length();
                                maxpossible = shapes[projected].vertexs[0].Position.Length();
                                // The push has length radius minus corner distance. In either slot
                                // it runs from this shape toward the other: corner to circle when
                                // this is the polygon, circle to corner when this is the circle.
                                // If the two points coincide, normalVectors[corner] gives the
                                // direction.
                                if (shortdistance < maxpossible) {
                                    if (projected == 1) {
                                        prjVec3 = normal;
                                    }
                                    else {
                                        prjVec3 = center2 - center1;
                                    }
                                    if (prjVec3 == Vector3.Zero) {
                                        prjVec3 = (maxpossible - shortdistance) * shapes[shape1].normalVectors[corner];
                                    }
                                    else {
                                        prjVec3 = (maxpossible - shortdistance) * (prjVec3 / prjVec3.Length());
                                    }
                                }
                                else {
                                    prjVec3 = Vector3.Zero;
                                }
                                // Replaces the edge result only when this push is shorter.
                                if (prjVec3.Length() < prjVec.Length()) {
                                    prjVec.X = prjVec3.X;
                                    prjVec.Y = prjVec3.Y;
                                }
                            }
                        }
                    }
                }
            }
            return prjVec;
        }
        #endregion
        #region updateObject
        /// <summary>
        /// Builds the local-space triangle list drawn from. A triangle uses order 0,2,1; a
        /// rectangle uses two triangles (0,2,1) and (0,3,2) sharing the diagonal 0-2. It copies
        /// vertex values, so it must run again after vertexs change.
        /// </summary>
        protected void SetDrawableVertecies()   //to format the buffer
        {
            if (thisShapeType == ShapeType.triangle) {
                drawableVertexs = new VertexPositionColor[3];
                drawableVertexs[0] = vertexs[0];
                drawableVertexs[1] = vertexs[2];
                drawableVertexs[2] = vertexs[1];
            }
            else if (thisShapeType == ShapeType.rectangle) {
                drawableVertexs = new VertexPositionColor[6];
                drawableVertexs[0] = vertexs[0];
                drawableVertexs[1] = vertexs[2];
                drawableVertexs[2] = vertexs[1];
                drawableVertexs[3] = vertexs[0];
                drawableVertexs[4] = vertexs[3];
                drawableVertexs[5] = vertexs[2];
            }
            else if (thisShapeType == ShapeType.circle) {

                // Circle: numPrimitives triangles of three entries each, 96 for 32. Each step of
                // 2π/32 adds a triangle whose first corner is vertexs[0] and whose other two lie
                // on the rim at the step's start and end angles, around the circle's own center.
                // DrawableVertecies adds the offset and center. Colors come from the Color getter,
                // that is vertexs[0].
                drawableVertexs = new VertexPositionColor[this.numPrimitives * 3];
                float twoPi = 2 * (float)Math.PI, angle = twoPi / numPrimitives;
                int i = 0;
                for (float radpoint = 0; radpoint < twoPi; radpoint += angle, i += 3) {
                    this.drawableVertexs[i] = this.vertexs[0];
                    this.drawableVertexs[i + 1] = new VertexPositionColor(new Vector3(this.vertexs[0].Position.Length() * (float)Math.Cos(radpoint), this.vertexs[0].Position.Length() * (float)Math.Sin(radpoint), 0), this.Color);
                    this.drawableVertexs[i + 2] = new VertexPositionColor(new Vector3(this.vertexs[0].Position.Length() * (float)Math.Cos((double)radpoint + angle), this.vertexs[0].Position.Length() * (float)Math.Sin((double)radpoint + angle), 0), this.Color);
                }
            }
        }


        /// <summary>
        /// Edge i runs from vertex i to vertex i+1, and the last edge closes back to vertex 0. For
        /// a rectangle (0,0),(4,0),(4,3),(0,3) this gives (4,0),(0,3),(-4,0),(0,-3).
        /// </summary>
        protected void setVectors() {
            if (thisShapeType != ShapeType.circle) {
                for (int i = 0; i < this.vertexs.Length; i++) {
                    if (i != this.vectors.Length - 1)
                        vectors[i] = this.vertexs[i + 1].Position - this.vertexs[i].Position;
                    else vectors[i] = this.vertexs[0].Position - this.vertexs[i].Position;
                }
            }
            else {
                // For a circle the offset entry is skipped, so the four edges join only the rim
                // points.
                for (int i = 0; i < this.vertexs.Length - 1; i++) {
                    if (i != this.vectors.Length - 1)
                        vectors[i] = this.vertexs[i + 1].Position - this.vertexs[i].Position;
                    else vectors[i] = this.vertexs[0].Position - this.vertexs[i].Position;
                }
            }

        }


        /// <summary>
        /// Each normal is its edge turned a quarter turn, (x,y) to (-y,x), then scaled to unit
        /// length; edge (4,0) gives (0,1). It reads vectors, so it runs after setVectors.
        /// </summary>
        protected void SetNormals() {//uses the normal vector formula  //Y=-x/y  i.e.  Y=-vector.X/vector.Y
            for (int i = 0; i < vectors.Length; i++) {
                normalVectors[i] = new Vector3(-vectors[i].Y, vectors[i].X, 0);
                normalVectors[i].Normalize();
            }
        }
        #endregion
        #region extras
        /// <summary>
        /// Vector projection of vectorB onto vectorA: vectorA scaled by dot(A,B)/|A|², with z of
        /// the result always 0. A=(0,2) and B=(3,4) give (0,4).
        /// </summary>
        public static Vector3 ProjectionVector(Vector3 vectorA, Vector3 vectorB)////Projection of vectorB onto vectorA
        {
            float s = Vector3.Dot(vectorA, vectorB) / vectorA.LengthSquared();
            return new Vector3(s * vectorA.X, s * vectorA.Y, 0);
        }
        /// <summary>
        /// Signed length of vectorB along vectorA, dot(A,B)/|A|, negative when B points away from
        /// A. A=(0,2) and B=(3,4) give 4.
        /// </summary>
        public static float Projection(Vector3 vectorA, Vector3 vectorB)////Projection of vectorB onto vectorA
        {
            return Vector3.Dot(vectorA, vectorB) / vectorA.Length();
        }


        /// <summary>
        /// Keeps vertex 0 and, when needed, swaps the other two so the z of (v1 - v0) × (v2 - v0)
        /// ends up negative. Throws for any count but three, or when the cross z is zero.
        /// </summary>
        private static Vector2[] Order3Vertecies(Vector2[] vertecies)//organizes or sorts all of the verticies in the order of counter clockwise for drawing purposes
        {
            Vector2[] orderedVertecies = new Vector2[vertecies.Length];//initializes the return array
            if (vertecies.Length == 3) {
                orderedVertecies[0] = vertecies[0];
                Vector2 v0t1 = vertecies[1] - vertecies[0];//the vector between 0 and 1
                Vector2 v0t2 = vertecies[2] - vertecies[0];//the vector between 0 andd 2
                float cross = crossProduct(new Vector3(v0t1, 0), new Vector3(v0t2, 0)).Z;
                //the picture will be of a counter clockwise traingle as seen below
                /*        	   0 	
         * 					  / \
         * 					 /	 \
         * 					2-----1
        */
                if (cross > 0) {
                    // Example: (0,0),(1,0),(0,1) has cross z = 1, so the result is
                    // (0,0),(0,1),(1,0), whose cross z is -1.
                    orderedVertecies[1] = vertecies[2];
                    orderedVertecies[2] = vertecies[1];
                }
                else if (cross < 0) {
                    orderedVertecies[1] = vertecies[1];
                    orderedVertecies[2] = vertecies[2];
                }
                else {
                    throw new ArgumentException("The three vertecies can not be in a line");
                }
            }
            else {
                throw new ArgumentException("must input three vertecies");
            }
            return orderedVertecies;
        }

        /// <summary>
        /// Three points go to Order3Vertecies. Four points keep vertex 0 first and put the farthest
        /// of the other three at index 2. The two nearer points are ordered with vertex 0 as a
        /// triangle to fill indices 1 and 3, so index 2 sits across from vertex 0. Any other count
        /// returns an array of the same length with every entry zero.
        /// </summary>
        public static Vector2[] OrderVertecies(Vector2[] vertecies) {
            Vector2[] orderedVerticices = new Vector2[vertecies.Length];

            if (vertecies.Length == 3) {
                orderedVerticices = Order3Vertecies(vertecies);
            }
            else if (vertecies.Length == 4) {
                Vector2[] tempVerticeMaker = new Vector2[3];
                orderedVerticices[0] = vertecies[0];
                tempVerticeMaker[0] = vertecies[0];
                Vector2 vt01 = vertecies[1] - vertecies[0];
                Vector2 vt02 = vertecies[2] - vertecies[0];
                Vector2 vt03 = vertecies[3] - vertecies[0];
                if (vt01 == vt02 && vt02 == vt03) {
                    throw new ArgumentException("three of the vertecies are on a line");
                }
                // Example: (0,0),(4,3),(4,0),(0,3) give lengths 5, 4 and 3, so (0,3) is nearest
                // and (4,0) next, and (4,3) goes to index 2. The triangle (0,0),(0,3),(4,0) has
                // cross z = -12 and keeps its order, giving (0,0),(0,3),(4,3),(4,0).
                if ((vt01.Length() <= vt02.Length()) && (vt01.Length() <= vt03.Length())) {
                    tempVerticeMaker[1] = vertecies[1];
                    if (vt02.Length() < vt03.Length()) {
                        tempVerticeMaker[2] = vertecies[2];
                        orderedVerticices[2] = vertecies[3];
                    }
                    else {
                        tempVerticeMaker[2] = vertecies[3];
                        orderedVerticices[2] = vertecies[2];
                    }
                }
                else if ((vt02.Length() <= vt01.Length()) && (vt02.Length() <= vt03.Length())) {
                    tempVerticeMaker[1] = vertecies[2];
                    if (vt01.Length() < vt03.Length()) {
                        tempVerticeMaker[2] = vertecies[1];
                        orderedVerticices[2] = vertecies[3];
                    }
                    else {
                        tempVerticeMaker[2] = vertecies[3];
                        orderedVerticices[2] = vertecies[1];
                    }
                }
                else if ((vt03.Length() <= vt01.Length()) && (vt03.Length() <= vt02.Length())) {
                    tempVerticeMaker[1] = vertecies[3];
                    if (vt01.Length() < vt02.Length()) {
                        tempVerticeMaker[2] = vertecies[1];
                        orderedVerticices[2] = vertecies[2];
                    }
                    else {
                        tempVerticeMaker[2] = vertecies[2];
                        orderedVerticices[2] = vertecies[1];
                    }
                }
                else {
                    throw new ArgumentException("inputed vertecies can not be in a line");
                }
                // Only slots 1 and 2 of the sorted triangle are read, because slot 0 is vertex 0
                // either way.
                tempVerticeMaker = Order3Vertecies(tempVerticeMaker);
                orderedVerticices[1] = tempVerticeMaker[1];
                orderedVerticices[3] = tempVerticeMaker[2];
            }
            return orderedVerticices;
        }

        /// <summary>
        /// Right-handed cross product. For inputs with z = 0 only the z component can be nonzero,
        /// and that is the part Order3Vertecies reads.
        /// </summary>
        public static Vector3 crossProduct(Vector3 A, Vector3 B) {
            return new Vector3(((A.Y * B.Z) - (A.Z * B.Y)), ((A.Z * B.X) - (A.X * B.Z)), ((A.X * B.Y) - (A.Y * B.X)));
        }
        #endregion
            #endregion methods

        #endregion
        //inner classes and stuff
        #region innerTypes
        public enum ShapeType { rectangle, circle, triangle }
        #endregion innerTypes
    }
}
