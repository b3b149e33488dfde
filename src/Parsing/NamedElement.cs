/*
 * Matches one named leaf by letting the subclass's Resolve find its item in the input, then
 * returns the input without that item and the captures with it added.
 */
using System.Collections;
using System.Collections.Generic;

namespace Parsing
{
    internal abstract class NamedElement : Matcher
    {
        protected NamedElement(string name, ParsedValue value = null)
        {
            Name = name;
            Value = value;
        }

        public abstract ResolveResult Resolve(IList<Matcher> matchers);

        public virtual string ToDisplayString()
        {
            return Name;
        }

        public override MatchResult Match(IList<Matcher> input, IEnumerable<Matcher> captured = null)
        {
            // A copy, so the caller's captures are never changed and a failed alternative leaves
            // no trace in them.
            var found = new List<Matcher>(captured ?? new List<Matcher>());
            var resolved = Resolve(input);
            if (resolved.Match == null)
            {
                return new MatchResult(false, input, found);
            }

            var rest = new List<Matcher>(input);
            rest.RemoveAt(resolved.Index);

            // A list argument gathers every match into one list under its name.
            if (Value != null && Value.IsExplicit)
            {
                // For B... over -s then b, the first pass finds no earlier capture and stores
                // [-s]; the second copies it, adds b and replaces the old entry, leaving one
                // capture holding [-s, b].
                var same = found.Find(m => m.Name == Name);
                var items = new ArrayList((ICollection)same?.Value.Collection ?? new ArrayList());
                items.Add(resolved.Match.Value.ToString());
                found.Remove(same);
                resolved.Match.Value = new ParsedValue(items);
            }

            found.Add(resolved.Match);
            return new MatchResult(true, rest, found);
        }
    }
}
