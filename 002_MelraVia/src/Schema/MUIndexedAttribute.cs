using System;
using SQLite;

namespace MelraVia.Schema
{
    /// <summary>
    /// One column of a multi-column index: sqlite-net puts the columns that share a Name into one
    /// index, in Order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class MUIndexedAttribute : IndexedAttribute
    {
    }
}
