// Stand-in for the obfuscator's string table, which the first commit does not hold. It holds no
// strings and decodes nothing: it gives back the index it is asked for, as text, so that its callers run.
namespace StringTable
{
    internal static class df95m5EluwIWu1g54i
    {
        internal static string adN4oilOp(int index)
        {
            return index.ToString();
        }
    }
}
