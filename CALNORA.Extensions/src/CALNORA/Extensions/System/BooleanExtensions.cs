/*
 * Negates a boolean so the inversion can be written as a call in a fluent chain.
 */
namespace CALNORA.Extensions.System
{
    public static class BooleanExtensions
    {
        public static bool Inverse(this bool value)
        {
            return !value;
        }
    }
}
