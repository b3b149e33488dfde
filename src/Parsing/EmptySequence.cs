namespace Parsing
{
    /// <summary>
    /// [options]: DocoptParser adds as sub-rules the Options-section options that the pattern does not name.
    /// </summary>
    internal class EmptySequence : PermissiveSequence
    {

        public EmptySequence()
            : base(new Matcher[] { })
        {
        }
    }
}
