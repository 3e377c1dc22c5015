using UnityEngine;

namespace TORVEVIK.UnityToolkit.Vibration
{
    public static class VibrationManager
    {
        public enum VibrationType
        {
            SMALL,
            BIG
        }

        // Handheld has a single vibration, so both types give it.
        public static void Vibrate(VibrationType type)
        {
            Handheld.Vibrate();
        }
    }
}
