/*
 * Merges every child SkinnedMeshRenderer into one skinned mesh on this object when it starts. Each
 * child's bone weights are copied with their bone indices shifted by the running bone count, its
 * bones are appended to one list, and its mesh is queued for combining in this object's local
 * space. The child objects are then destroyed. Their main textures are packed into one atlas, and
 * the combined UVs are remapped mesh by mesh into each mesh's atlas rectangle. Finally a new
 * material, the bone array, the weights and the bindposes are assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner : MonoBehaviour
{
        void Start()
        {
                //获取孩子模型组件
                SkinnedMeshRenderer[] allChildren = GetComponentsInChildren<SkinnedMeshRenderer>();
                List<Transform> transforms = new List<Transform>();    //骨骼数组
                List<BoneWeight> boneWeights = new List<BoneWeight>(); //绑定数组
                List<CombineInstance> combineInstances = new List<CombineInstance>(); //模型数组
                List<Texture2D> textures = new List<Texture2D>();  //贴图数组

                int boneOffset = 0;
                int numSubMeshes = 0;
                foreach (var smr in allChildren) numSubMeshes += smr.sharedMesh.subMeshCount;  //获取subMesh的数量
                int[] combinedVertex = new int[numSubMeshes];

                for (int i = 0; i < allChildren.Length; i++)
                {
                        SkinnedMeshRenderer smr = allChildren[i];

                        BoneWeight[] meshBone = smr.sharedMesh.boneWeights;
                        foreach (var bone in meshBone)
                        {
                                BoneWeight boneWeight = bone;
                                // Each source mesh's bone indices point into its own bones array.
                                // Adding boneOffset makes them point into the concatenated
                                // transforms list instead. For example, if the first renderer has
                                // 20 bones, index 3 of the second renderer becomes 23.
                                boneWeight.boneIndex0 += boneOffset;
                                boneWeight.boneIndex1 += boneOffset;
                                boneWeight.boneIndex2 += boneOffset;
                                boneWeight.boneIndex3 += boneOffset;

                                boneWeights.Add(boneWeight);
                        }

                        // The offset grows only after this renderer's weights are shifted, so the
                        // first renderer keeps offset 0.
                        boneOffset += smr.bones.Length;

                        foreach (Transform bone in smr.bones)
                        {
                                transforms.Add(bone);
                        }
                        // A renderer without a main texture gets the white texture. This keeps
                        // exactly one texture per renderer, in renderer order, so rects[i] later
                        // lines up with combine instance i.
                        if (smr.sharedMaterial.mainTexture)
                        {
                                textures.Add(smr.sharedMaterial.mainTexture as Texture2D);
                        }
                        else
                        {
                                textures.Add(Texture2D.whiteTexture);
                        }
                        CombineInstance ci = new CombineInstance();
                        ci.mesh = smr.sharedMesh;
                        // The vertex count of each source mesh is what later tells the UV loop
                        // where this mesh's vertices end in the combined mesh.
                        combinedVertex[i] = ci.mesh.vertexCount;
                        // This matrix brings the child's vertices from its own local space into
                        // this object's local space, so the combined mesh sits where the children
                        // were.
                        ci.transform = transform.worldToLocalMatrix * smr.transform.localToWorldMatrix;
                        combineInstances.Add(ci);

                        Destroy(smr.gameObject); //删除孩子模型
                }

                List<Matrix4x4> bindposes = new List<Matrix4x4>();
                for (int i = 0; i < transforms.Count; i++)
                {
                        // Each bindpose maps from this object's local space, where the combined
                        // vertices now live, into the bone's local space.
                        bindposes.Add(transforms[i].worldToLocalMatrix * transform.localToWorldMatrix);
                }

                SkinnedMeshRenderer r = gameObject.AddComponent<SkinnedMeshRenderer>();
                r.sharedMesh = new Mesh();
                // The first true merges everything into a single submesh. The second true applies
                // each CombineInstance.transform.
                r.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);

                Texture2D tex = new Texture2D(128, 128);
                // PackTextures resizes the 128x128 texture as needed and returns one rectangle per
                // input texture, in normalised 0–1 atlas coordinates, with no padding.
                Rect[] rects = tex.PackTextures(textures.ToArray(), 0);

                Vector2[] uv = r.sharedMesh.uv;
                Vector2[] newUvs = new Vector2[uv.Length];
                int uvNum = 0;
                int uvNumNext = 0;
                // Combined vertices come in combine-instance order. uvNum is the current source
                // mesh and uvNumNext is the index of its first vertex. With counts 100 and 50:
                // vertices 0–99 use rects[0]. At i=99, i+1=100 >= 100+0, so uvNumNext becomes 100
                // and uvNum becomes 1. Vertices 100–149 then use rects[1].
                for (int i = 0; i < newUvs.Length; i ++)
                {
                        // Mathf.Lerp clamps its t to 0–1, so any UV outside that range lands on
                        // the edge of its atlas rectangle.
                        newUvs[i].x = Mathf.Lerp(rects[uvNum].xMin, rects[uvNum].xMax, uv[i].x);
                        newUvs[i].y = Mathf.Lerp(rects[uvNum].yMin, rects[uvNum].yMax, uv[i].y);

                        if (i + 1 >= combinedVertex[uvNum] + uvNumNext)
                        {
                                uvNumNext += combinedVertex[uvNum];
                                uvNum++;
                        }
                }

                // Shader.Find looks up the built-in shader by name at runtime.
                Material m = new Material(Shader.Find("Diffuse"));
                m.mainTexture = tex;

                r.sharedMesh.uv = newUvs;
                r.sharedMaterial = m;
                r.bones = transforms.ToArray();
                r.sharedMesh.boneWeights = boneWeights.ToArray();
                r.sharedMesh.bindposes = bindposes.ToArray();  //添加绑定
                r.sharedMesh.RecalculateBounds();
        }
}
