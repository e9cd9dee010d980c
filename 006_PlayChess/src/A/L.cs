namespace A
{
    /// <summary>
    /// Keys that pair a writer with a reader through this class only: each is its own name.
    /// </summary>
    class L
    {
        internal const string EF = nameof(EF);
        internal const string BT = nameof(BT);
        internal const string IT = nameof(IT);
    }
}
