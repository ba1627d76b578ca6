// Stand-in for the Unity engine (UnityEngine): renderers. Nothing is drawn; each keeps its materials,
// order and switches. Reading `material(s)` first gives the renderer its own copies of the shared materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;

        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
                instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (shared.Length == 0) shared = new[] { new Material() };
                Instance();
                return shared[0];
            }
            set
            {
                Instance();
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])shared.Clone();
            }
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                instanced = true;
            }
        }

        // A unit box at the object's place, scaled with it.
        public Bounds bounds
        {
            // Unity gives the world-space bounds of the drawn geometry instead.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        void Instance()
        {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null) shared[i] = new Material(shared[i]);
            }
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
