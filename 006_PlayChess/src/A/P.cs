namespace A
{
    /// <summary>
    /// The name an intent key is stored under: the key itself.
    /// </summary>
    class P
    {
        internal static string M(string _strKey)
        {
            return _strKey;
        }
    }
}
