// Stand-in for the Unity engine: Random (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random s_Rng = new System.Random();


        public static int seed
        {
            // In this stub the getter always gives 0, unlike Unity, which reports the seed in use.
            // Only the setter has an effect: it replaces the generator with one seeded by the
            // value.
            get { return 0; }
            set { s_Rng = new System.Random(value); }
        }

        public static float value { get { return (float)s_Rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Rng.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = insideUnitSphere; } while (v.sqrMagnitude < 1e-6f);
                return v.normalized;
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
