/*
 * Uniform random values in a range, and points in a Bounds built from one such value per axis.
 */
using UnityEngine;

public static class RandomHelper
{
    public static double GetRandomNumber(this System.Random random, double minimum, double maximum)
    {
        // NextDouble is in [0, 1), so the result is in [minimum, maximum); for example, 0.25 in
        // [2, 6] gives 3.
        return random.NextDouble() * (maximum - minimum) + minimum;
    }

    public static Vector3 GetRandomPointInBounds(this System.Random random, Bounds bounds)
    {
        // The point lies inside the box given by bounds.min and bounds.max on each axis.
        return new Vector3((float)random.GetRandomNumber(bounds.min.x, bounds.max.x), (float)random.GetRandomNumber(bounds.min.y, bounds.max.y), (float)random.GetRandomNumber(bounds.min.z, bounds.max.z));
    }
}
