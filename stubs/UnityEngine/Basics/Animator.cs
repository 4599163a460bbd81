// Stand-in for Unity's Animator (UnityEngine): Play records the state asked for; nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last passed to Play (null before any).</summary>
        public string CurrentState;

        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
    }
}
