// Stand-in for Unity's Animator (UnityEngine): Play records the state asked for; nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last passed to Play (null before any).</summary>
        public string CurrentState;
        public int CurrentLayer;
        public float CurrentNormalizedTime;
        public float speed = 1f;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            CurrentLayer = layer;
            CurrentNormalizedTime = normalizedTime;
        }
    }
}
