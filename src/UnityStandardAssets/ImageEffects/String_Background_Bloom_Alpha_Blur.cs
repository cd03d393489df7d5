/*
 * Builds and caches degenerate-triangle meshes that cover a grid, and provides a twirl distortion
 * image effect. GetMeshes reuses the static cached meshes while they all still exist and the
 * grid's triangle count is unchanged; otherwise it splits the grid into chunks and builds each one
 * with GetMesh. Cleanup destroys the cached meshes and clears the array, so the next GetMeshes
 * call rebuilds them. On every rendered frame, Twirl passes its angle, center and radius, together
 * with the inherited material, to RenderDistortion.
 */
namespace UnityStandardAssets.ImageEffects
{
    class Triangles
    {
        /// <summary>
        /// Cached chunk meshes shared by every caller; null until first built and again after
        /// Cleanup.
        /// </summary>
        private static UnityEngine.Mesh[] meshes = null;
        /// <summary>
        /// Triangle count the cache was built for, compared with width times height to decide
        /// whether to reuse it.
        /// </summary>
        private static int currentTris = 0;

        /// <summary>
        /// Returns false if the array is missing or any slot is null, for example a mesh destroyed
        /// elsewhere, and that forces a rebuild.
        /// </summary>
        private static bool HasMeshes()
        {
            if (meshes == null) { return false; }
            for (int i = 0; i < meshes.Length; i++)
                if (null == meshes[i]) { return false; }
            return true;
        }

        private static void Cleanup()
        {
            if (meshes == null) { return; }
            for (int i = 0; i < meshes.Length; i++)
            {
                if (null != meshes[i])
                {
                    UnityEngine.Object.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }

        private static UnityEngine.Mesh[] GetMeshes(int totalWidth, int totalHeight)
        {
            if (HasMeshes() && (currentTris == (totalWidth * totalHeight))) { return meshes; }

            // Caps triangles per mesh; at three vertices each, a chunk holds at most 64998
            // vertices.
            int maxTris = 21666;
            int totalTris = totalWidth * totalHeight;
            currentTris = totalTris;
            // Example: a 200 by 150 grid gives 30000 triangles, so CeilToInt(30000 / 21666) is 2
            // meshes, filled with 21666 and 8334 triangles.
            int meshCount = UnityEngine.Mathf.CeilToInt(1.0f * totalTris / (1.0f * maxTris));
            meshes = new UnityEngine.Mesh[meshCount];

            int tris = 0;
            int meshIndex = 0;
            for (tris = 0; tris < totalTris; tris += maxTris)
            {
                int trisCurrent = UnityEngine.Mathf.FloorToInt(UnityEngine.Mathf.Clamp(totalTris - tris, 0, maxTris)); // required tris from maxTris..0
                meshes[meshIndex] = GetMesh(trisCurrent, tris, totalWidth, totalHeight);
                ++meshIndex;
            }

            return meshes;
        }

        private static UnityEngine.Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            UnityEngine.Mesh mesh = new UnityEngine.Mesh();
            mesh.hideFlags = UnityEngine.HideFlags.DontSave;

            // Every triangle gets three unshared vertices, so each array is three times the
            // triangle count and the index list simply runs 0, 1, 2, 3 and on.
            UnityEngine.Vector3[] vertices = new UnityEngine.Vector3[triCount * 3];
            UnityEngine.Vector2[] uvs = new UnityEngine.Vector2[triCount * 3];
            UnityEngine.Vector2[] uvsPos = new UnityEngine.Vector2[triCount * 3];
            int[] triangles = new int[triCount * 3];

            for (int i = 0; i < triCount; i++)
            {
                int offset = i * 3;
                int triIndex = triOffset + i;
                // The grid cell comes from the global triangle index: with width 4, index 6 is
                // column 2, row 1, so x is 0.5; the position then maps to -1..1 at depth 1.
                float x = UnityEngine.Mathf.Floor(triIndex % totalWidth) / totalWidth;
                float y = UnityEngine.Mathf.Floor(triIndex / totalWidth) / totalHeight;
                UnityEngine.Vector3 pos = new UnityEngine.Vector3(x * 2.0f - 1.0f, y * 2.0f - 1.0f, 1.0f);
                vertices[offset + 0] = pos;
                vertices[offset + 1] = pos;
                vertices[offset + 2] = pos;
                // All three vertices sit at one point, and only these corner UVs tell them apart;
                // any spreading of the triangle is left to the shader.
                uvs[offset + 0] = new UnityEngine.Vector2(0.0f, 0.0f);
                uvs[offset + 1] = new UnityEngine.Vector2(1.0f, 0.0f);
                uvs[offset + 2] = new UnityEngine.Vector2(0.0f, 1.0f);
                // The second UV channel carries the cell's 0..1 grid coordinate on every vertex of
                // the triangle.
                uvsPos[offset + 0] = new UnityEngine.Vector2(x, y);
                uvsPos[offset + 1] = new UnityEngine.Vector2(x, y);
                uvsPos[offset + 2] = new UnityEngine.Vector2(x, y);
                triangles[offset + 0] = offset + 0;
                triangles[offset + 1] = offset + 1;
                triangles[offset + 2] = offset + 2;
            }

            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uvs;
            mesh.uv2 = uvsPos;

            return mesh;
        }
    }

    /**
	 * Twirl
	 */
    [UnityEngine.ExecuteInEditMode]
    [UnityEngine.AddComponentMenu("Image Effects/Displacement/Twirl")]
    public class Twirl : ImageEffectBase
    {
        // Twirl radius
        public UnityEngine.Vector2 radius = new UnityEngine.Vector2(0.3f, 0.3f);

        // Twirl angle
        public float angle = 50;

        // Twirl center
        public UnityEngine.Vector2 center = new UnityEngine.Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage(UnityEngine.RenderTexture source, UnityEngine.RenderTexture destination)
        {
            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
