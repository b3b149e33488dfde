/*
 * Matches each sub-matcher in order against the input the one before left, carrying captures
 * along; one failure fails the whole sequence.
 */
using System.Collections.Generic;

namespace Parsing
{
    internal class StrictSequence : Rule
    {
        public StrictSequence(params Matcher[] matchers)
            : base(matchers)
        {
        }

        public override MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null)
        {
            IList<Matcher> rest = input;
            var initial = captured ?? new List<Matcher>();
            var found = initial;

            foreach (var m in this.Matchers)
            {
                var result = m.Match(rest, found);
                rest = result.Remaining;
                found = result.Captured;

                if (!result.Success)
                {
                    // On failure the original input and the captures held on entry are returned,
                    // so the progress of earlier sub-matchers is discarded.
                    return new MatchResult(false, input, initial);
                }
            }

            return new MatchResult(true, rest, found);
        }
    }
}
