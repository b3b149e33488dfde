/*
 * Chains each sub-matcher over the input the previous one left and passes captures forward, then
 * reports success whatever the sub-results said; with no sub-matchers, as in EmptySequence, the
 * input comes back unchanged.
 */
using System.Collections.Generic;

namespace Parsing
{
    /// <summary>
    /// Applies every subexpression in turn and always succeeds
    /// </summary>
    internal class PermissiveSequence : Rule
    {

        public PermissiveSequence(params Matcher[] matchers)
            : base(matchers)
        {
        }

        public override MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null)
        {
            IEnumerable<Matcher> found;
            IList<Matcher> rest = input;
            found = captured ?? new List<Matcher>();

            foreach (var matcher in Matchers)
            {
                // Success is never checked, so a failing sub-matcher still hands on its Remaining
                // and Captured.
                var result = matcher.Match(rest, found);

                rest = result.Remaining;
                found = result.Captured;
            }

            return new MatchResult(true, rest, found);
        }
    }
}
