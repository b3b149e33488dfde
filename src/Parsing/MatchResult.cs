/*
 * Outcome of one match step: whether it succeeded, the argv items still unconsumed, and the items
 * captured so far, which Apply turns into the result values.
 */
using System.Collections.Generic;

namespace Parsing
{
    internal class MatchResult
    {
        public MatchResult(bool success, IList<Matcher> remaining, IEnumerable<Matcher> captured)
        {
            Success = success;
            Remaining = remaining;
            Captured = captured;
        }

        public bool Success { get; }

        public IList<Matcher> Remaining { get; }

        public IEnumerable<Matcher> Captured { get; }
    }
}
