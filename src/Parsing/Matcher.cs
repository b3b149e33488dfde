/*
 * Base of pattern nodes and argv items; a null captured in Match means nothing captured yet.
 */
using System.Collections.Generic;

namespace Parsing
{
    internal abstract class Matcher
    {
        public string Name { get; protected set; }

        public ParsedValue Value { get; set; }

        public abstract MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null);
    }
}
