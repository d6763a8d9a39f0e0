/*
 * Merges the meshes of several MeshFilters into one mesh, drawn by a SkinnedMeshRenderer on this
 * object. Each source filter's transform acts as one bone, so every part still follows its own
 * object. MergeIt runs from Start. It first sums the array sizes and records each part's UV range
 * in partIndex, then copies all the data in a second pass and hides the source renderers.
 * PartsOffset later slides the UVs of whole parts using those ranges, so MergeIt must have run
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class MeshMerger : MonoBehaviour {
    public MeshFilter[] meshFilters;
    public Material material;
    public Color defaultColor = new Color(1, 1, 1, 1);
    public Vector2 tileCount = new Vector2(1, 1);
    /// <summary>
    /// One entry per merged filter, holding its UV range in the combined uv array; MergeIt appends
    /// to it on every call.
    /// </summary>
    public List<MinMax> partIndex = new List<MinMax>();
    public SkinnedMeshRenderer mySkinnedMeshRenderer;
    private Mesh me;
    private MeshFilter myMF;
    public Vector2[] tempVector2;
    [NonSerialized]
    public static int meow;
    public virtual void Start() {
        this.MergeIt();
    }
    public virtual void MergeIt() {
        // When no filters are assigned, every MeshFilter on this object and its children is
        // gathered.
        if (this.meshFilters.Length == 0) {
            MeshFilter[] found = (MeshFilter[])this.GetComponentsInChildren(typeof(MeshFilter));
            this.meshFilters = new MeshFilter[found.Length];
            int filled = 0;
            int n = 0;
            for (int foundCount = found.Length; n < foundCount; n++) {
                this.meshFilters[filled++] = found[n];
            }
        }
        int vertexCount = 0;
        int normalCount = 0;
        int triangleCount = 0;
        int uvCount = 0;
        {
            for (int f = 0, filterCount = this.meshFilters.Length; f < filterCount; f++) {
                MinMax part = new MinMax();
                vertexCount += this.meshFilters[f].mesh.vertices.Length;
                normalCount += this.meshFilters[f].mesh.normals.Length;
                triangleCount += this.meshFilters[f].mesh.triangles.Length;
                // Ranges are half-open: parts with 4 and 6 UVs get 0 to 4 and 4 to 10.
                part.min = uvCount;
                uvCount += this.meshFilters[f].mesh.uv.Length;
                part.max = uvCount;
                this.partIndex.Add(part);
                // Without an assigned material, the first filter's renderer material is used.
                if (this.material == null) this.material = this.meshFilters[f].gameObject.renderer.material;
            }
        }
        Vector3[] vertices = new Vector3[vertexCount];
        Vector3[] normals = new Vector3[normalCount];
        // One bone per filter, each with an identity bind pose.
        Transform[] bones = new Transform[this.meshFilters.Length];
        Matrix4x4[] bindposes = new Matrix4x4[this.meshFilters.Length];
        BoneWeight[] weights = new BoneWeight[vertexCount];
        int[] triangles = new int[triangleCount];
        Vector2[] uvs = new Vector2[uvCount];
        Color[] colors = new Color[vertexCount];
        int vertexIndex = 0;
        int normalIndex = 0;
        int triangleIndex = 0;
        int uvIndex = 0;
        int boneIndex = 0;
        int colorIndex = 0;
        {
            for (int f = 0, filterCount = this.meshFilters.Length; f < filterCount; f++) {
                {
                    int[] meshTriangles = this.meshFilters[f].mesh.triangles;
                    for (int t = 0; t < meshTriangles.Length; t++) {
                        // Indices are shifted by the number of vertices already copied, so after a
                        // 24-vertex mesh, index 0 becomes 24. This must run before the vertex loop
                        // below advances vertexIndex.
                        triangles[triangleIndex++] = meshTriangles[t] + vertexIndex;
                    }
                }
                bones[boneIndex] = this.meshFilters[f].transform;
                bindposes[boneIndex] = Matrix4x4.identity;
                {
                    Vector3[] meshVertices = this.meshFilters[f].mesh.vertices;
                    for (int v = 0; v < meshVertices.Length; v++) {
                        // Each vertex is weighted fully to its own filter's bone, so it moves only
                        // with that transform.
                        weights[vertexIndex].weight0 = 1f;
                        weights[vertexIndex].boneIndex0 = boneIndex;
                        vertices[vertexIndex++] = meshVertices[v];
                    }
                }
                // Colors stay as long as the vertex array: a mesh with fewer colors than vertices
                // gets defaultColor for the rest.
                for (int c = 0; c < this.meshFilters[f].mesh.vertices.Length; c++) if (this.meshFilters[f].mesh.colors.Length <= c) {
                        colors[colorIndex++] = this.defaultColor;
                    } else {
                        colors[colorIndex++] = this.meshFilters[f].mesh.colors[c];
                    }
                {
                    Vector3[] meshNormals = this.meshFilters[f].mesh.normals;
                    for (int nm = 0; nm < meshNormals.Length; nm++) {
                        normals[normalIndex++] = meshNormals[nm];
                    }
                }
                {
                    Vector2[] meshUv = this.meshFilters[f].mesh.uv;
                    for (int u = 0; u < meshUv.Length; u++) {
                        // UVs are shrunk into one tile of a tileCount grid, e.g. with tileCount
                        // (4, 2) a UV of (1, 1) becomes (0.25, 0.5).
                        uvs[uvIndex].x = meshUv[u].x / this.tileCount.x;
                        uvs[uvIndex].y = meshUv[u].y / this.tileCount.y;
                        uvIndex++;
                    }
                }
                boneIndex++;
                MeshRenderer meshRenderer = (MeshRenderer)this.meshFilters[f].GetComponent(typeof(MeshRenderer));
                // The source renderers are hidden so only the merged mesh draws.
                if (meshRenderer) meshRenderer.enabled = false;
            }
        }
        this.me = new Mesh();
        this.me.name = this.gameObject.name;
        this.me.vertices = vertices;
        this.me.normals = normals;
        this.me.boneWeights = weights;
        this.me.uv = uvs;
        this.me.triangles = triangles;
        this.me.bindposes = bindposes;
        this.me.colors = colors;
        this.myMF = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
        if (!this.myMF) this.myMF = (MeshFilter)this.gameObject.AddComponent(typeof(MeshFilter));
        this.myMF.mesh = this.me;
        // The renderer gets the merged mesh and the collected bones; a new SkinnedMeshRenderer is
        // added on each call.
        this.mySkinnedMeshRenderer = (SkinnedMeshRenderer)this.gameObject.AddComponent(typeof(SkinnedMeshRenderer));
        this.mySkinnedMeshRenderer.sharedMesh = this.myMF.mesh;
        this.mySkinnedMeshRenderer.bones = bones;
        this.renderer.material = this.material;
    }
    public virtual void PartsOffset(Vector2[] offsets) {
        // Offsets are indexed by part and measured in tiles; passing more offsets than parts makes
        // the call do nothing.
        if (offsets.Length > this.partIndex.Count) return;
        int part = 0;
        int uvIndex = 0;
        if (!this.myMF) this.myMF = (MeshFilter)this.GetComponent(typeof(MeshFilter));
        // Mesh.uv returns a copy, so changes only show once the array is assigned back below.
        Vector2[] uvs = this.myMF.mesh.uv;
        part = 0;
        for (; part < offsets.Length; part++) {
            if (offsets[part] == Vector2.zero) {
                continue;
            }
            uvIndex = (int)this.partIndex[part].min;
            for (; uvIndex < this.partIndex[part].max; uvIndex++) {
                // An offset of (1, 0) with tileCount.x 4 adds 0.25 to u, moving the part one tile
                // across; offsets add up over calls.
                uvs[uvIndex] = uvs[uvIndex] + new Vector2(offsets[part].x / this.tileCount.x, offsets[part].y / this.tileCount.y);
            }
            this.myMF.mesh.uv = uvs;
            // Needs mySkinnedMeshRenderer, which only MergeIt sets.
            this.mySkinnedMeshRenderer.sharedMesh = this.myMF.mesh;
        }
    }
    public virtual void OnePartOffset(int index, Vector2 offset) {
        if (index > this.partIndex.Count - 1 || offset == Vector2.zero) {
        }
    }
}
