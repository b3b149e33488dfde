/*
 * Tries every alternative on the same input and captures and keeps the successful result that
 * leaves the fewest items, so of results leaving 2 and 0 items the second wins; on a tie the
 * earlier one stays because the comparison is strict.
 */
using System.Collections.Generic;

namespace Parsing
{
    // a | b, and the usage lines: the alternative that leaves the least input wins.
    internal class Choice : Rule
    {
        public Choice(params Matcher[] matchers)
            : base(matchers)
        {
        }

        public override MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null)
        {
            MatchResult best = null;
            foreach (var matcher in Matchers)
            {
                var result = matcher.Match(input, captured);
                if (result.Success && (best == null || result.Remaining.Count < best.Remaining.Count))
                {
                    best = result;
                }
            }

            // With no success the input comes back untouched as the remaining items, so an
            // enclosing rule can still try something else.
            return best ?? new MatchResult(false, input, captured ?? new List<Matcher>());
        }
    }
}
