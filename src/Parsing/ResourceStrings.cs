// Stand-in: the program's hidden strings are not restored here; every lookup returns an empty string.
namespace Parsing
{
    internal static class ResourceStrings
    {
        public static string GetString(string name, int index)
        {
            return string.Empty;
        }
    }
}
