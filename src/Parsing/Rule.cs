/*
 * Base of composite matchers; the children are copied into a list that stays mutable, which Apply
 * relies on when filling options shortcuts.
 */
using System.Collections.Generic;

namespace Parsing
{
    internal abstract class Rule : Matcher
    {
        protected Rule(params Matcher[] matchers)
        {
            Matchers = new List<Matcher>(matchers);
        }

        public IList<Matcher> Matchers { get; }
    }
}
