/*
 * Stand-in for the cross-platform input asset: with no on-screen stick in use, an axis reads as
 * Unity's Input axis of the same name.
 */
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
