/*
 * Holds a shape being drawn in the editor as a small array of vertices offset from a center point,
 * built up one vertex at a time. The constructor sizes the array by shape type with every vertex
 * at the origin. Each PlaceNextVertex call advances the selected index and seeds the next vertex
 * from the previous one until the shape is marked placed. SelectVertex picks a vertex by
 * hit-testing a point, and MoveSelectedVertex, RotateShape and MoveShape then edit the vertices,
 * with rectangle moves also shifting neighbouring corners.
 */
using System;
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    public class PreShape
    {
        /// <summary>
        /// Offsets from center: SelectVertex adds center before hit-testing, and MoveShape changes
        /// these rather than center.
        /// </summary>
        Vector3[] vertices;
        Shape.ShapeType shapeType;
        /// <summary>
        /// Serves both as the placement cursor while drawing and as the vertex picked by
        /// SelectVertex; it starts at 0 and can equal vertices.Length once placement ends, which
        /// the guards in PlaceNextVertex and MoveSelectedVertex allow for.
        /// </summary>
        int selectedVertex;
        bool placed;
        Vector2 center;

        public PreShape(Shape.ShapeType shapeType, Vector2 center)
        {
            this.shapeType = shapeType;
            this.placed = false;
            this.center = center;

            if (this.shapeType == Shape.ShapeType.circle)
            {
                vertices = new Vector3[2];
                vertices[0] = new Vector3(0, 0, 0);
                // Vector3 is a struct, so these assignments copy the value and later writes to one
                // vertex leave the others unchanged.
                vertices[1] = vertices[0];
            }
            else if (this.shapeType == Shape.ShapeType.triangle)
            {
                vertices = new Vector3[3];
                vertices[0] = new Vector3(0, 0, 0);
                vertices[1] = vertices[0];
                vertices[2] = vertices[1];
            }
            else if (this.shapeType == Shape.ShapeType.rectangle)
            {
                vertices = new Vector3[4];
                vertices[0] = new Vector3(0, 0, 0);
                vertices[1] = vertices[0];
                vertices[2] = vertices[1];
                vertices[3] = vertices[2];
            }
        }

        public bool Placed
        {
            get { return placed; }
            set { placed = value; }
        }

        public int SelectedVertexIndex { get { return selectedVertex; } }
        
        public Vector3[] Vertices
        {
            set { vertices = value; }
            get { return vertices; }
        }

        public Shape.ShapeType type { get { return shapeType; } }
        public Vector2 Center { get { return center; } }
        
        /// <summary>
        /// Advances the cursor. The shape becomes placed when the cursor reaches the array length,
        /// or reaches 3 for a rectangle, whose fourth vertex is derived instead of placed.
        /// </summary>
        public void PlaceNextVertex()
        {
            if (this.selectedVertex < vertices.Length)
            {
                this.selectedVertex++;
                if (this.selectedVertex == vertices.Length)
                {
                    placed = true;
                    return;
                }
                if (shapeType == Shape.ShapeType.rectangle && this.selectedVertex == 3)
                {
                    this.placed = true;
                    return;
                }
                else
                {
                    // The newly current vertex and every vertex after it start at the previous
                    // vertex, so they follow the pointer from where the last one was fixed.
                    this.vertices[this.selectedVertex] = new Vector3(this.vertices[this.selectedVertex - 1].X, this.vertices[this.selectedVertex - 1].Y, 0);
                    for (int i = this.selectedVertex + 1; i < this.vertices.Length; i++)
                    {
                        this.vertices[i] = this.vertices[i - 1];
                    }
                    if(shapeType == Shape.ShapeType.rectangle)
                    {
                        // Keeps the rectangle's last vertex on the first; moving vertex 2 later
                        // shifts vertex 3 by the same offset, which closes the rectangle.
                        vertices[3] = vertices[0];
                    }

                }
            }
        }

        public bool SelectVertex(Vector2 location)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector2 tempPos = new Vector2(vertices[i].X + center.X, vertices[i].Y + center.Y);
                Vector2 diffVec = new Vector2(tempPos.X - location.X, tempPos.Y - location.Y);
                double dist = Math.Sqrt(Math.Pow(diffVec.X, 2) + Math.Pow(diffVec.Y, 2));

                // Hit radius of 8 units in the same space as location; the first vertex within it
                // wins, so overlapping vertices resolve to the lowest index.
                if (dist < 8)
                {
                    this.selectedVertex = i;
                    return true;
                }

            }
            return false;
        }
        
        public void MoveSelectedVertex(Vector2 movementVec)
        {
            if (selectedVertex < vertices.Length)
            {
                Vector3 movementVec3 = new Vector3(movementVec.X, movementVec.Y, 0);
                Vector3 projectionVec = Vector3.Zero;
                int NextVert = this.selectedVertex + 1;
                int PrevVert = this.selectedVertex - 1;

                switch (shapeType)
                {
                    case Shape.ShapeType.triangle:
                        vertices[selectedVertex] += movementVec3;
                        break;

                    case Shape.ShapeType.circle:
                        // Vertex 1, and any vertex once the shape is placed, moves only by what
                        // Shape.ProjectionVector returns for the X axis, while vertex 0 moves
                        // freely during drawing.
                        if (placed || this.selectedVertex == 1)
                        {
                            projectionVec = Shape.ProjectionVector(Vector3.UnitX, movementVec3);
                            vertices[this.selectedVertex] += projectionVec;
                        }
                        else
                            vertices[selectedVertex] += movementVec3;
                        break;

                    case Shape.ShapeType.rectangle:

                        // Wrap neighbour indices around the four corners; for example, selected 0
                        // gives previous 3 and next 1.
                        if (NextVert == 4)
                            NextVert = 0;
                        if (PrevVert == -1)
                            PrevVert = 3;

                        if (placed)
                        {
                            // First shift along the edge from the previous corner, moving the next
                            // corner with it, then along the edge to the next corner, moving the
                            // previous one. The second direction is taken from the already updated
                            // vertices, so swapping the steps changes the result.
                            projectionVec = Shape.ProjectionVector(vertices[selectedVertex] - vertices[PrevVert], movementVec3);
                            vertices[selectedVertex] += projectionVec;
                            vertices[NextVert] += projectionVec;

                            projectionVec = Shape.ProjectionVector(vertices[selectedVertex] - vertices[NextVert], movementVec3);
                            vertices[selectedVertex] += projectionVec;
                            vertices[PrevVert] += projectionVec;
                        }

                        else if (selectedVertex == 0 || selectedVertex == 1)
                        {
                            vertices[selectedVertex] += movementVec3;
                        }

                        else if (selectedVertex == 2)
                        {
                            projectionVec = vertices[0] - vertices[1];
                            // Turns the edge from vertex 1 to vertex 0 by 90 degrees. For example,
                            // v0 (0,0) and v1 (10,0) give (-10,0) and then (0,-10), so vertex 2
                            // and vertex 3 slide perpendicular to the first edge.
                            projectionVec = new Vector3(-projectionVec.Y, projectionVec.X, 0);

                            projectionVec = Shape.ProjectionVector(projectionVec, movementVec3);
                            vertices[selectedVertex] += projectionVec;
                            vertices[NextVert] += projectionVec;
                        }
                        break;
                }
            }
        }
        
        public void RotateShape(float rotation)
        {
            if (shapeType == Shape.ShapeType.rectangle)
            {
                // Pivot is the corner opposite the selected one: selected 0, 1, 2 and 3 give 2, 3,
                // 0 and 1.
                int tempOrigin = this.selectedVertex - 2;
                if (tempOrigin == -1)
                    tempOrigin = 3;
                else if (tempOrigin == -2)
                    tempOrigin = 2;

                // The rotation argument is in degrees.
                float radRot = rotation * (float)(Math.PI / 180);
                float x;
                float y;
                for (int i = 0; i < this.Vertices.Length; i++)
                {
                    if (i != tempOrigin)
                    {
                        x = this.Vertices[i].X - this.Vertices[tempOrigin].X;
                        y = this.Vertices[i].Y - this.Vertices[tempOrigin].Y;

                        // x and y hold the original offset, so writing Y before X is correct; for
                        // example, 90 degrees turns offset (10,0) into (0,10). Elements are
                        // written through the array returned by Vertices, so the change persists
                        // even though Vector3 is a struct.
                        this.Vertices[i].Y = (float)(Math.Sin(radRot) * x + Math.Cos(radRot) * y) + this.Vertices[tempOrigin].Y; ;
                        this.Vertices[i].X = (float)(Math.Cos(radRot) * x - Math.Sin(radRot) * y) + this.Vertices[tempOrigin].X; ;

                    }
                }
            }
        }

        /// <summary>
        /// Translates every vertex by the movement while center stays put, so later hit-testing
        /// follows the moved vertices.
        /// </summary>
        public void MoveShape(Vector2 movementVec)
        {
            for (int i = 0; i < this.vertices.Length; i++)
            {
                vertices[i] += new Vector3(movementVec.X, movementVec.Y, 0);
            }
        }

    }
}
