// Stand-in for Unity Standard Assets' Grayscale image effect (UnityStandardAssets.ImageEffects): a
// component whose enabled flag says whether the camera's picture would be grey; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour { }
}
