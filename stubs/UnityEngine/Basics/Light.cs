// Stand-in for Unity's Light and LightShadows (UnityEngine): holds what the code sets; nothing is lit.
namespace UnityEngine
{
    public enum LightShadows { None, Hard }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
    }
}
