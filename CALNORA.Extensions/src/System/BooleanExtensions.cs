/*
 * Adds a bool extension that returns the logical negation of its receiver.
 */
namespace System
{
    public static class BooleanExtensions
    {
        public static bool Inverse(this bool value) {
            return !value;
        }
    }
}
