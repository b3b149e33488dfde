/*
 * Where a leaf found its item: Index into the input and the matched item; the empty constructor
 * means not found, with Match null.
 */
namespace Parsing
{
    internal class ResolveResult
    {
        public ResolveResult()
        {
        }

        public ResolveResult(int index, Matcher match)
        {
            Index = index;
            Match = match;
        }

        public int Index { get; }

        public Matcher Match { get; }
    }
}
