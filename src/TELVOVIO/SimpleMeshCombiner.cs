/*
 * Combine gathers every child MeshFilter, inactive ones included. It maps each child's world
 * matrix into this object's local space and bakes them all into a new mesh on this object, adding
 * a filter and renderer if they are missing. Materials and shadow casting come from the first
 * child that has a MeshRenderer; when no child has one, the renderer keeps its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Merges the meshes of its children into one mesh on its own object, drawn with the material of
    // the first child's renderer.
    public class SimpleMeshCombiner : MonoBehaviour
    {
        public bool destroyChildren = false;

        public void Combine()
        {
            List<CombineInstance> instances = new List<CombineInstance>();
            MeshRenderer source = null;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            foreach (MeshFilter filter in GetComponentsInChildren<MeshFilter>(true))
            {
                // Skipping this object's own filter keeps a second Combine from merging the
                // previous result again; filters without a mesh are skipped too.
                if (filter.gameObject == gameObject || filter.sharedMesh == null)
                {
                    continue;
                }
                CombineInstance instance = new CombineInstance();
                instance.mesh = filter.sharedMesh;
                // A child at world x 5 under this object at world x 2, with no rotation or scale,
                // ends up at local x 3.
                instance.transform = toLocal * filter.transform.localToWorldMatrix;
                instances.Add(instance);
                if (source == null)
                {
                    source = filter.GetComponent<MeshRenderer>();
                }
            }

            Mesh mesh = new Mesh();
            mesh.name = name;
            // With default arguments, all parts merge into one submesh, so only the first copied
            // material draws it.
            mesh.CombineMeshes(instances.ToArray());

            MeshFilter ownFilter = GetComponent<MeshFilter>();
            if (ownFilter == null)
            {
                ownFilter = gameObject.AddComponent<MeshFilter>();
            }
            ownFilter.sharedMesh = mesh;
            MeshRenderer ownRenderer = GetComponent<MeshRenderer>();
            if (ownRenderer == null)
            {
                ownRenderer = gameObject.AddComponent<MeshRenderer>();
            }
            if (source != null)
            {
                ownRenderer.sharedMaterials = source.sharedMaterials;
                ownRenderer.castShadows = source.castShadows;
            }

            if (destroyChildren)
            {
                // DestroyImmediate removes the child at once, so childCount drops and index 0 is
                // always the next child.
                while (transform.childCount > 0)
                {
                    DestroyImmediate(transform.GetChild(0).gameObject);
                }
            }
        }
    }
}
