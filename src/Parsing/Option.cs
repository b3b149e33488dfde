/*
 * Finds the first option item with the same name anywhere in the input, so options may sit in any
 * order among positionals, and returns that item itself so its parsed value is what gets captured.
 */
using System.Collections.Generic;

namespace Parsing
{
    internal class Option : NamedElement
    {
        public Option(string name, ParsedValue value = null)
            : base(name, value)
        {
        }

        public override ResolveResult Resolve(IList<Matcher> matchers)
        {
            for (int k = 0; k < matchers.Count; k++)
            {
                if (matchers[k] is Option && matchers[k].Name == Name)
                {
                    return new ResolveResult(k, matchers[k]);
                }
            }

            return new ResolveResult();
        }
    }
}
