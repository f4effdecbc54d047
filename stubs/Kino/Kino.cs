// Stand-in for the Kino glitch image effects: their settings as plain values, since an image
// effect is the renderer's.
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : Behaviour
    {
        public float scanLineJitter;
        public float verticalJump;
        public float horizontalShake;
        public float colorDrift;
    }

    public class DigitalGlitch : Behaviour
    {
        public float intensity;
    }
}
