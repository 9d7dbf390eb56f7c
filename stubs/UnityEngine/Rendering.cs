// Stand-in for Unity's rendering objects, nothing drawn: Renderer, Material, Shader, Texture, MeshFilter, Mesh, CombineInstance.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader carrying that name, and a new object on every call, while
        /// Unity's Shader.Find returns null for a name it has no shader for.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        [SerializeField]
        Shader m_Shader;

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        /// <summary>
        /// Read-only here, while Unity's Material.shader can also be set.
        /// </summary>
        public Shader shader
        {
            get { return m_Shader; }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        static Texture2D s_White;

        public static Texture2D whiteTexture
        {
            get { return s_White ?? (s_White = new Texture2D()); }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool m_Disabled;
        [SerializeField]
        bool m_CastShadows = true;
        [SerializeField]
        Material[] m_Materials = new Material[0];

        public bool enabled
        {
            get { return !m_Disabled; }
            set { m_Disabled = !value; }
        }

        public bool castShadows
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        // Copies of the array, as in Unity.
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Mesh : Object
    {
        [SerializeField]
        Vector3[] m_Vertices = new Vector3[0];
        [SerializeField]
        int[] m_Triangles = new int[0];

        // Copies of the arrays, as in Unity.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = (int[])value.Clone(); }
        }

        // Joins the meshes: their vertices moved by each instance's matrix, their triangles renumbered after them.
        public void CombineMeshes(CombineInstance[] combine)
        {
            // Only positions and triangle indices are joined, all into one index list, while
            // Unity's CombineMeshes also carries normals, UVs and the other vertex data.
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (CombineInstance instance in combine)
            {
                if (ReferenceEquals(instance.mesh, null))
                {
                    continue;
                }
                int offset = vertices.Count;
                foreach (Vector3 v in instance.mesh.m_Vertices)
                {
                    vertices.Add(instance.transform.MultiplyPoint3x4(v));
                }
                foreach (int index in instance.mesh.m_Triangles)
                {
                    triangles.Add(index + offset);
                }
            }
            m_Vertices = vertices.ToArray();
            m_Triangles = triangles.ToArray();
        }
    }
}
