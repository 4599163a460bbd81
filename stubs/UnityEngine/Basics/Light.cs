// Stand-in for Unity's Light and LightShadows (UnityEngine): holds what the code sets; nothing is lit.
namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
        public float intensity = 1f;
        public Color color = Color.white;
    }
}
