namespace Parsing
{
    /// <summary>
    /// No sub-rules, so Match returns the input unchanged and succeeds.
    /// </summary>
    internal class EmptySequence : PermissiveSequence
    {

        public EmptySequence()
            : base(new Matcher[] { })
        {
        }
    }
}
