/*
 * Wraps one parsed value: a bool, a string, an ArrayList for gathering arguments, or null. True
 * holds only for a boxed true, and IsExplicit marks list values.
 */
using System.Collections;

namespace Parsing
{
    public class ParsedValue
    {
        private readonly object _value;

        public ParsedValue(object value)
        {
            _value = value;
        }

        public bool True => _value is true;

        public ArrayList Collection => _value as ArrayList;

        public bool IsExplicit => _value is ArrayList;

        public override string ToString()
        {
            return _value?.ToString();
        }
    }
}
