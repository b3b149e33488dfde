/*
 * Carries the text Apply would have thrown: the doc, the version or the usage.
 */
using System;

namespace Parsing
{
    public class ParseEventArgs : EventArgs
    {
        public ParseEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
