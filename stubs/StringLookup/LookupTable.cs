// Stand-in for the hidden string table of an obfuscator (the original cannot be had here).
// It decodes nothing and gives back an empty string for every index.
namespace StringLookup
{
    public static class LookupTable
    {
        public static string KJMiNGbBx(int index)
        {
            return string.Empty;
        }
    }
}
