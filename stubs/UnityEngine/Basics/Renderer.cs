// Stand-in for Unity's Renderer and MeshRenderer (UnityEngine): hold their materials; nothing is drawn.
// As in Unity, reading material/materials gives this renderer its own copies of the shared materials.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Per-renderer copies are kept outside the instance fields, so that a cloned renderer makes its own.
        static readonly ConditionalWeakTable<Renderer, Material[]> sInstanced = new ConditionalWeakTable<Renderer, Material[]>();

        Material[] mShared;
        bool mEnabled = true;

        public bool enabled { get => mEnabled; set => mEnabled = value; }
        public bool isVisible => mEnabled && gameObject.activeInHierarchy;

        public Material[] sharedMaterials
        {
            get
            {
                if (mShared == null) mShared = new[] { new Material { name = "Default-Material" } };
                return (Material[])mShared.Clone();
            }
            set { mShared = value ?? new Material[0]; sInstanced.Remove(this); }
        }

        public Material sharedMaterial
        {
            get { var m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterials = value == null ? new Material[0] : new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!sInstanced.TryGetValue(this, out var own))
                {
                    var shared = sharedMaterials;
                    own = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                        own[i] = shared[i] == null ? null : new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    sInstanced.AddOrUpdate(this, own);
                    mShared = (Material[])own.Clone();
                }
                return (Material[])own.Clone();
            }
            set
            {
                mShared = value ?? new Material[0];
                sInstanced.AddOrUpdate(this, (Material[])mShared.Clone());
            }
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = value == null ? new Material[0] : new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }
}
