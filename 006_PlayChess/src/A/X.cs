namespace A
{
    /// <summary>
    /// A fragment tag that pairs a writer with a reader through this class only: its own name.
    /// </summary>
    class X
    {
        internal const string APC = nameof(APC);
    }
}
