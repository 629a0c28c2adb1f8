/*
 * Builds meshes of cylinder sectors between two angles given in degrees, cut into steps of at most
 * 5 degrees. One overload makes a hollow ring sector with inner and outer walls, a top, a bottom
 * and two flat end caps, with angle 0 placed on the negative z axis. The other makes a solid pie
 * sector from the axis out to one radius, with angle 0 on the positive x axis. Both duplicate
 * corner vertices so each flat face carries its own normal, which gives hard edges.
 */
using UnityEngine;
using DG.Tweening;

namespace Brasanix
{
    internal class Geometry
    {
        public static Mesh ArcCylinder(float theta0, float theta1, float innerRadius, float outerRadius, float height = 1)
        {
            float diffAngle = theta1 - theta0;
            // One segment per started 5 degrees: a 37-degree arc gives ceil(7.4) = 8 segments and
            // 9 points along each edge.
            int segments = (int)Mathf.Ceil(Mathf.Abs(diffAngle) / 5); // whatever step we are doing
            int pntCount = segments + 1;

            // Eight rings of pntCount points, two for each of the four corner edges so each face
            // gets its own normals, plus 4 end-cap vertices at the start and 4 at the end.
            Vector3[] vertices = new Vector3[pntCount * 8 + 8];
            Vector3[] normals = new Vector3[vertices.Length];

            diffAngle = diffAngle * Mathf.PI / 180;
            theta0 = theta0 * Mathf.PI / 180;

            for (int i = 0; i <= segments; ++i)
            {
                // The quarter-turn offset puts angle 0 at (0, 0, -r), on the negative z axis.
                float angle = diffAngle * i / segments + theta0 - Mathf.PI / 2;

                float sin = Mathf.Sin(angle);
                float cos = Mathf.Cos(angle);
                float innerCos = cos * innerRadius;
                float innerSin = sin * innerRadius;
                float outerCos = cos * outerRadius;
                float outerSin = sin * outerRadius;

                // Rings 0 and 1 are the inner bottom edge, 2 and 3 the inner top, 4 and 5 the
                // outer top, and 6 and 7 the outer bottom; within each pair, one copy takes the
                // wall normal and the other the up or down normal.
                vertices[i] = new Vector3(innerCos, 0, innerSin);
                vertices[i + pntCount] = vertices[i];
                vertices[i + pntCount * 2] = new Vector3(innerCos, height, innerSin);
                vertices[i + pntCount * 3] = vertices[i + pntCount * 2];
                vertices[i + pntCount * 4] = new Vector3(outerCos, height, outerSin);
                vertices[i + pntCount * 5] = vertices[i + pntCount * 4];
                vertices[i + pntCount * 6] = new Vector3(outerCos, 0, outerSin);
                vertices[i + pntCount * 7] = vertices[i + pntCount * 6];

                // The inner wall's normal points toward the axis, the opposite of the outer wall's
                // normal.
                normals[i] = new Vector3(-cos, 0, -sin);
                normals[i + pntCount] = Vector3.down;
                normals[i + pntCount * 2] = normals[i];
                normals[i + pntCount * 3] = Vector3.up;
                normals[i + pntCount * 4] = Vector3.up;
                normals[i + pntCount * 5] = new Vector3(cos, 0, sin);
                normals[i + pntCount * 6] = normals[i + pntCount * 5];
                normals[i + pntCount * 7] = Vector3.down;
            }

            // Start cap: the first point of the inner bottom, inner top, outer top and outer
            // bottom rings.
            vertices[pntCount * 8] = vertices[0];
            vertices[pntCount * 8 + 1] = vertices[pntCount * 2];
            vertices[pntCount * 8 + 2] = vertices[pntCount * 4];
            vertices[pntCount * 8 + 3] = vertices[pntCount * 6];
            // End cap: the last point of the same four rings, found at the end of each ring's
            // block.
            vertices[pntCount * 8 + 4] = vertices[pntCount - 1];
            vertices[pntCount * 8 + 5] = vertices[pntCount * 3 - 1];
            vertices[pntCount * 8 + 6] = vertices[pntCount * 5 - 1];
            vertices[pntCount * 8 + 7] = vertices[pntCount * 7 - 1];

            {
                // Cap normal at the start angle, pointing backward along the sweep; the angle takes
                // the same quarter-turn offset as the vertices.
                var normal = new Vector3(Mathf.Sin(theta0 - Mathf.PI / 2), 0, -Mathf.Cos(theta0 - Mathf.PI / 2));
                normals[pntCount * 8] = normal;
                normals[pntCount * 8 + 1] = normal;
                normals[pntCount * 8 + 2] = normal;
                normals[pntCount * 8 + 3] = normal;
            }
            {
                // Cap normal at the end angle, pointing forward along the sweep, the opposite way
                // from the start cap's normal.
                var normal = new Vector3(-Mathf.Sin(diffAngle + theta0 - Mathf.PI / 2), 0, Mathf.Cos(diffAngle + theta0 - Mathf.PI / 2));
                normals[pntCount * 8 + 4] = normal;
                normals[pntCount * 8 + 5] = normal;
                normals[pntCount * 8 + 6] = normal;
                normals[pntCount * 8 + 7] = normal;
            }

            // Four faces with two triangles per segment, plus two triangles for each of the two
            // caps, at three indices per triangle.
            int[] triangles = new int[(segments * 2 * 4 + 4) * 3];

            // Index blocks of six per segment: the inner wall starts at 0, the top at segments*6,
            // the outer wall at segments*12 and the bottom at segments*18. The vertex order sets
            // which side of each triangle is the front, so swapping two indices flips that face.
            for (int i = 0; i < segments; ++i)
            {
                triangles[0 + i * 6] = pntCount * 2 + i;
                triangles[0 + i * 6 + 1] = i + 0;
                triangles[0 + i * 6 + 2] = pntCount * 2 + i + 1;
                triangles[0 + i * 6 + 3] = pntCount * 2 + i + 1;
                triangles[0 + i * 6 + 4] = i + 0;
                triangles[0 + i * 6 + 5] = i + 1;

                triangles[segments * 6 + i * 6] = pntCount * 4 + i;
                triangles[segments * 6 + i * 6 + 1] = pntCount * 3 + i;
                triangles[segments * 6 + i * 6 + 2] = pntCount * 4 + i + 1;
                triangles[segments * 6 + i * 6 + 3] = pntCount * 4 + i + 1;
                triangles[segments * 6 + i * 6 + 4] = pntCount * 3 + i;
                triangles[segments * 6 + i * 6 + 5] = pntCount * 3 + i + 1;

                triangles[segments * 6 * 2 + i * 6] = pntCount * 6 + i;
                triangles[segments * 6 * 2 + i * 6 + 1] = pntCount * 5 + i;
                triangles[segments * 6 * 2 + i * 6 + 2] = pntCount * 6 + i + 1;
                triangles[segments * 6 * 2 + i * 6 + 3] = pntCount * 6 + i + 1;
                triangles[segments * 6 * 2 + i * 6 + 4] = pntCount * 5 + i;
                triangles[segments * 6 * 2 + i * 6 + 5] = pntCount * 5 + i + 1;

                triangles[segments * 6 * 3 + i * 6] = pntCount + i;
                triangles[segments * 6 * 3 + i * 6 + 1] = pntCount * 7 + i;
                triangles[segments * 6 * 3 + i * 6 + 2] = pntCount * 7 + i + 1;
                triangles[segments * 6 * 3 + i * 6 + 3] = pntCount + i;
                triangles[segments * 6 * 3 + i * 6 + 4] = pntCount * 7 + i + 1;
                triangles[segments * 6 * 3 + i * 6 + 5] = pntCount + i + 1;
            }

            // The start cap is two triangles over its four corners. The end cap uses the matching
            // corners in the reverse order, so it faces the other way.
            triangles[segments * 6 * 4] = pntCount * 8;
            triangles[segments * 6 * 4 + 1] = pntCount * 8 + 1;
            triangles[segments * 6 * 4 + 2] = pntCount * 8 + 2;
            triangles[segments * 6 * 4 + 3] = pntCount * 8;
            triangles[segments * 6 * 4 + 4] = pntCount * 8 + 2;
            triangles[segments * 6 * 4 + 5] = pntCount * 8 + 3;
            triangles[segments * 6 * 4 + 6] = pntCount * 8 + 5;
            triangles[segments * 6 * 4 + 7] = pntCount * 8 + 4;
            triangles[segments * 6 * 4 + 8] = pntCount * 8 + 6;
            triangles[segments * 6 * 4 + 9] = pntCount * 8 + 6;
            triangles[segments * 6 * 4 + 10] = pntCount * 8 + 4;
            triangles[segments * 6 * 4 + 11] = pntCount * 8 + 7;

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.triangles = triangles;
            mesh.RecalculateBounds();

            return mesh;
        }

        /// <summary>
        /// Solid sector with no quarter-turn offset, so angle 0 lies on +x. Vertex layout for 0 to
        /// 10 degrees (2 segments, pntCount 3): 0 is the bottom centre, 1 to 3 the bottom edge, 4
        /// the top centre, 5 to 7 the top edge, 8 to 13 the side pairs and 14 to 21 the two caps,
        /// 22 vertices in all.
        /// </summary>
        public static Mesh ArcCylinder(float theta0, float theta1, float radius, float height = 1)
        {
            float diffAngle = theta1 - theta0;
            int segments = (int)Mathf.Ceil(Mathf.Abs(diffAngle) / 5); // whatever step we are doing
            int pntCount = segments + 1;

            Vector3[] vertices = new Vector3[pntCount * 4 + 2 + 8];
            Vector3[] normals;

            diffAngle = diffAngle * Mathf.PI / 180;
            theta0 = theta0 * Mathf.PI / 180;

            int count = 0;
            vertices[count++] = new Vector3(0, 0, 0);
            for (int i = 0; i <= segments; ++i)
            {
                float angle = diffAngle * i / segments + theta0;
                vertices[count++] = new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
            }

            vertices[count++] = new Vector3(0, height, 0);
            for (int i = 0; i <= segments; ++i)
            {
                float angle = diffAngle * i / segments + theta0;
                vertices[count++] = new Vector3(Mathf.Cos(angle) * radius, height, Mathf.Sin(angle) * radius);
            }

            for (int i = 0; i <= segments; ++i)
            {
                // Each pair is a top edge point followed by the bottom edge point below it,
                // duplicated so the side can take radial normals.
                vertices[count++] = vertices[i + pntCount + 2];
                vertices[count++] = vertices[i + 1];
            }

            // Start cap: bottom centre, top centre, first bottom edge point, first top edge point.
            vertices[count++] = vertices[0];
            vertices[count++] = vertices[pntCount + 1];
            vertices[count++] = vertices[1];
            vertices[count++] = vertices[pntCount + 2];

            // End cap: bottom centre, last bottom edge point, top centre, last top edge point.
            vertices[count++] = vertices[0];
            vertices[count++] = vertices[pntCount];
            vertices[count++] = vertices[pntCount + 1];
            vertices[count++] = vertices[pntCount * 2 + 1];



            normals = new Vector3[vertices.Length];


            //Start 
            count = 0;

            //First for triangles.
            for (int i = 0; i <= pntCount; ++i)
            {
                normals[count++] = Vector3.down;
            }

            //Second for triangles.
            for (int i = 0; i <= pntCount; ++i)
            {
                normals[count++] = Vector3.up;
            }





            for (int i = 0; i <= segments; ++i)
            {
                float angle = diffAngle * i / segments + theta0;
                Vector3 normal1 = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                normals[count++] = normal1;
                normals[count++] = normal1;
            }

            {
                // The start cap faces backward along the sweep and the end cap faces forward,
                // mirroring the cap normals of the ring overload.
                Vector3 normal2 = new Vector3(Mathf.Sin(theta0), 0, -Mathf.Cos(theta0));
                normals[count++] = normal2;
                normals[count++] = normal2;
                normals[count++] = normal2;
                normals[count++] = normal2;
            }
            {
                Vector3 normal2 = new Vector3(-Mathf.Sin(diffAngle + theta0), 0, Mathf.Cos(diffAngle + theta0));
                normals[count++] = normal2;
                normals[count++] = normal2;
                normals[count++] = normal2;
                normals[count++] = normal2;
            }



            // One bottom and one top fan triangle and two side triangles per segment, plus two
            // triangles per cap.
            int[] triangles = new int[(segments * 4 + 4) * 3];
            int i0 = 0;
            count = 0;
            for (int i = 0; i < segments; ++i)
            {
                // Bottom fan around vertex 0; at 2 segments it gives (0,1,2) and (0,2,3), leaving
                // i0 at segments.
                triangles[count++] = 0;
                triangles[count++] = i0 + 1;
                triangles[count++] = i0 + 2;
                i0++;
            }
            // Jumps past the last bottom edge point to the top centre, index pntCount + 1.
            i0 += 2;
            for (int i = 0; i < segments; ++i)
            {
                // Top fan, wound opposite to the bottom so it faces up: (6,5,4) and (7,6,4) in the
                // 2-segment example.
                triangles[count++] = i0 + 2;
                triangles[count++] = i0 + 1;
                triangles[count++] = pntCount + 1;
                i0++;
            }
            // Skips to the first side pair, index 2 * pntCount + 2 (8 in the example).
            i0 += 2;
            for (int i = 0; i < segments; ++i)
            {
                // Each side quad spans two neighbouring pairs; i0 rises by two per segment, so it
                // ends at 4 * pntCount.
                triangles[count++] = i0 + 2;
                triangles[count++] = i0 + 1;
                triangles[count++] = i0;
                i0++;
                triangles[count++] = i0 + 1;
                triangles[count++] = i0 + 2;
                triangles[count++] = i0;

                i0++;
            }
            // Now at the first cap vertex (14 in the example); the start cap uses it and the next
            // three.
            i0 += 2;
            triangles[count++] = i0;
            triangles[count++] = i0 + 1;
            triangles[count++] = i0 + 2;
            i0++;
            triangles[count++] = i0;
            triangles[count++] = i0 + 2;
            triangles[count++] = i0 + 1;

            // Moves to the first end-cap vertex, four past the start cap's first vertex.
            i0 += 3;
            triangles[count++] = i0;
            triangles[count++] = i0 + 1;
            triangles[count++] = i0 + 2;
            i0++;
            triangles[count++] = i0;
            triangles[count++] = i0 + 2;
            triangles[count++] = i0 + 1;


            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.triangles = triangles;
            mesh.RecalculateBounds();



            return mesh;
        }

    }
}
