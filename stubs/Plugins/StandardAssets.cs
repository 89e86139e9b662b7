// Stand-in for Unity's Standard Assets image effects: the motion blur camera effect, which the
// game only switches on and off (nothing is drawn here).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
    public class MotionBlur : MonoBehaviour { }
}
