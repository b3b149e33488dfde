/*
 * Keeps the last successful result; a failure on the first try is returned as it is. Stopping when
 * a run consumes nothing prevents endless loops on sub-rules that succeed without input. Over -s,
 * b for B... the first run leaves 1 item, the second 0 and the third fails, so 0 remain.
 */
using System.Collections.Generic;

namespace Parsing
{
    // x...: matches its sub-rule once or more, while it takes input.
    internal class Repetition : Rule
    {
        public Repetition(Matcher matcher)
            : base(matcher)
        {
        }

        public override MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null)
        {
            var result = Matchers[0].Match(input, captured);
            while (result.Success)
            {
                var next = Matchers[0].Match(result.Remaining, result.Captured);
                if (!next.Success || next.Remaining.Count == result.Remaining.Count)
                {
                    break;
                }

                result = next;
            }

            return result;
        }
    }
}
