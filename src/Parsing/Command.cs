/*
 * Matches a literal word of the usage against the first positional item only: option items before
 * it are passed over, but a different word there fails at once instead of searching further.
 */
using System.Collections.Generic;

namespace Parsing
{
    // A word that must be the next positional item.
    internal class Command : NamedElement
    {
        public Command(string name, ParsedValue value = null)
            : base(name, value)
        {
        }

        public override ResolveResult Resolve(IList<Matcher> matchers)
        {
            for (int k = 0; k < matchers.Count; k++)
            {
                if (matchers[k] is DisplayLabel)
                {
                    // A match yields a fresh Command valued true, so the pattern's own node keeps
                    // its default of false.
                    return matchers[k].Value.ToString() == Name
                        ? new ResolveResult(k, new Command(Name, new ParsedValue(true)))
                        : new ResolveResult();
                }
            }

            return new ResolveResult();
        }
    }
}
