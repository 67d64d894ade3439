// Stand-in for Unity's Mesh, CombineInstance and BoneWeight (UnityEngine): vertex data kept as plain arrays; nothing is uploaded or drawn. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];
        private Vector2[] uvValue = new Vector2[0];
        private BoneWeight[] boneWeightsValue = new BoneWeight[0];
        private Matrix4x4[] bindposesValue = new Matrix4x4[0];

        public int subMeshCount = 1;

        public Vector2[] uv
        {
            get { return (Vector2[])uvValue.Clone(); }
            set { uvValue = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public BoneWeight[] boneWeights
        {
            get { return (BoneWeight[])boneWeightsValue.Clone(); }
            set { boneWeightsValue = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone(); }
        }

        public Matrix4x4[] bindposes
        {
            get { return (Matrix4x4[])bindposesValue.Clone(); }
            set { bindposesValue = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); }
        }

        public int vertexCount
        {
            get { return verticesValue.Length; }
        }

        // Appends every instance's vertices (moved by its matrix when useMatrices), uvs and bone weights
        // (missing ones filled with zeros), and bind poses; one sub-mesh when merged, else one per instance.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> vertexList = new List<Vector3>();
            List<Vector2> uvList = new List<Vector2>();
            List<BoneWeight> weightList = new List<BoneWeight>();
            List<Matrix4x4> bindposeList = new List<Matrix4x4>();
            foreach (CombineInstance instance in combine)
            {
                Mesh mesh = instance.mesh;
                if (mesh == null)
                {
                    continue;
                }
                int count = mesh.verticesValue.Length;
                for (int i = 0; i < count; i++)
                {
                    Vector3 vertex = mesh.verticesValue[i];
                    vertexList.Add(useMatrices ? instance.transform.MultiplyPoint3x4(vertex) : vertex);
                    uvList.Add(i < mesh.uvValue.Length ? mesh.uvValue[i] : default(Vector2));
                    weightList.Add(i < mesh.boneWeightsValue.Length ? mesh.boneWeightsValue[i] : new BoneWeight());
                }
                bindposeList.AddRange(mesh.bindposesValue);
            }
            verticesValue = vertexList.ToArray();
            uvValue = uvList.ToArray();
            boneWeightsValue = weightList.ToArray();
            bindposesValue = bindposeList.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine.Length);
        }

        // Bounds are not kept (nothing reads them), so there is nothing to recalculate.
        public void RecalculateBounds()
        {
        }
    }
}
