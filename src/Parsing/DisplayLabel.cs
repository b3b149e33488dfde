/*
 * Builds display text for a named label, and resolves the label against a list of matchers by
 * taking the first matcher that is itself a display label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Collections;

namespace Parsing
{
    internal class DisplayLabel : NamedElement
    {
        #region Constructors

        public DisplayLabel(string name, ParsedValue value = null)
            : base(name, value) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the index of the first DisplayLabel matcher plus a copy of this label carrying
        /// that matcher's value; with no such matcher, an empty ResolveResult.
        /// </summary>
        public override ResolveResult Resolve(System.Collections.Generic.IList<Matcher> matchers)
        {
            for (int k = 0; k < matchers.Count; k++)
            {
                if (matchers[k] is DisplayLabel)
                {
                    return new ResolveResult(
                        k,
                        new DisplayLabel(this.Name, matchers[k].Value));
                }
            }

            return new ResolveResult();
        }

        public override string ToDisplayString()
        {
            string s = this.Name.Replace(ResourceStrings.GetString("", 3), "").Replace(ResourceStrings.GetString("", 1), ResourceStrings.GetString("", 7)).ToLowerInvariant();

            // If the replacements leave the name empty, s[0] throws.
            s = ResourceStrings.GetString("", 8) + char.ToUpperInvariant(s[0]) + s.Substring(1);

            // An explicit value selects a different format string; both formats receive the
            // cleaned text and the raw name.
            if (this.Value != null && this.Value.IsExplicit)
            {
                return string.Format(ResourceStrings.GetString("", 2), s, this.Name);
            }

            return string.Format(ResourceStrings.GetString("", 4), s, this.Name);
        }

        #endregion Methods
    }
}
