/*
 * Small conversions of numbers and booleans: a bool as the "1"/"0" that property files store, and an
 * int rounded up to a multiple (buffer sizes).
 */
namespace CalnoVia.Utility
{
    public static class NumberExtensions
    {
        public static string ZeroOrOne(this bool value) => value ? "1" : "0";

        public static int RoundUpToMultiple(this int value, int multiple) => (value + multiple - 1) / multiple * multiple;
    }
}
