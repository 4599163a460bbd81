// Stand-in for Unity's Renderer and MeshRenderer (UnityEngine): hold their material; nothing is drawn.
// As in Unity, reading material/materials gives this renderer its own copy of the shared material.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>The material the view sets (Unity's default one when none).</summary>
        public Material sharedMaterial;
        // Not copied to a clone, which makes its own copy again.
        [NonSerialized] bool mInstanced;

        public Material material
        {
            get
            {
                if (!mInstanced)
                {
                    Material shared = sharedMaterial ?? new Material { name = "Default-Material" };
                    sharedMaterial = new Material(shared) { name = shared.name + " (Instance)" };
                    mInstanced = true;
                }
                return sharedMaterial;
            }
        }

        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }
}
