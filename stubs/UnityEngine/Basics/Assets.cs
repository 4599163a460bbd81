// Stand-in for Unity's TextAsset and Material (UnityEngine): plain assets that hold their data.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] mBytes = Array.Empty<byte>();

        /// <summary>A fresh copy each time, as in Unity (TableManager unscrambles it in place).</summary>
        public byte[] bytes { get => (byte[])mBytes.Clone(); set => mBytes = value ?? Array.Empty<byte>(); }

        /// <summary>The bytes as UTF-8 (without a byte-order mark).</summary>
        public string text
        {
            get
            {
                int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>Unity gives the shader's queue (2000 for opaque geometry) until one is set.</summary>
        public int renderQueue = 2000;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            renderQueue = source.renderQueue;
        }
    }
}
