using System.Globalization;

namespace A
{
    /// <summary>
    /// A subscription of some months; its store product (T) and lobby product (F) are the months
    /// as invariant text.
    /// </summary>
    class MA
    {
        public int Months { get; set; }

        public string T
        {
            get { return Months.ToString(CultureInfo.InvariantCulture); }
        }

        public string F
        {
            get { return Months.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
