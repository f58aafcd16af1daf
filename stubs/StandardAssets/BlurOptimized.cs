// Stand-in for Unity's Standard Assets blur image effect: a renderer effect, so its enabled flag
// is all there is.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : Behaviour
    {
    }
}
