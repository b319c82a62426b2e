namespace Priretro.Netcore.Utils
{
    /// <summary>
    /// Tells which values the protocol carries as values rather than as references.
    /// </summary>
    public static class TypesHandler
    {
        public static readonly Type[] PrimitiveTypes =
        {
            typeof(bool), typeof(byte), typeof(char), typeof(int), typeof(long),
            typeof(uint), typeof(ulong), typeof(float), typeof(double), typeof(string)
        };

        public static bool IsPrimitiveTypeOrNull(object? value)
        {
            return value == null || PrimitiveTypes.Contains(value.GetType());
        }
    }
}
