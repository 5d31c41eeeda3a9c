/*
 * Wraps one Random instance shared by the whole program, with helpers for integer and float
 * ranges, a range draw that tries to avoid given values, and picking one of several items.
 */
using System;

namespace LorroMex.Helper
{
    public class FmRandom
    {
        public static Random rnd = new Random();

        public static int Next()
        {
            return rnd.Next();
        }

        public static int Next(int min, int max)
        {
            return rnd.Next(min, max);
        }

        public static int Next(int min, int max, params int[] invalidValues)
        {
            // max 100 Versuche, eine Valide Zahl zu bekommen
            for (int i = 0; i < 100; i++)
            {
                // max is exclusive, as in Random.Next, so Next(1, 4) yields 1, 2 or 3.
                int z = rnd.Next(min, max);
                if (IsIn<int>(z, invalidValues) == false)
                    return z;
            }
            // es wurde nach max Versuchen nix gefunden. also gucken wir uns nix weiter an
            return rnd.Next(min, max);
        }

        public static float NextFloat()
        {
            return (float)rnd.NextDouble();
        }

        public static float NextFloat(float min, float max)
        {
            double r = rnd.NextDouble();
            // Maps [0, 1) linearly onto [min, max). With min 2, max 4 and r 0.25, the result is
            // 2.5.
            return (float)(min + ((max - min) * r));
        }

        public static int Next(int max)
        {
            return rnd.Next(max);
        }



        public static T GetRandom<T>(params T[] objects)
        {
            // An empty array throws, because Next(0) returns 0 and index 0 is out of range.
            return objects[Next(objects.Length)];
        }

        private static bool IsIn<T>(T check, T[] valueArray)
        {
            foreach (T value in valueArray)
            {
                if (value.Equals(check) == true)
                {
                    return true;
                }
            } return false;
        }
    }
}
