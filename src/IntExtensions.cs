/// <summary>
/// Tests whether an int lies between two bounds, with the ends included by default; for example, 5
/// between 1 and 5 is true, but false when inclusive is off.
/// </summary>
public static class IntExtensions
{
    public static bool IsBetween(this int val, int lower, int upper, bool inclusive = true)
    {
        if (!inclusive)
            return val > lower && val < upper;
        else
            return val >= lower && val <= upper;
    }
}
