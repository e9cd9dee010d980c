#pragma warning disable 1591

namespace FlagsRes
{
	/// <summary>
	/// The ids of this library's resources (004_A/Resources). Its strings (CBN_*) are found by name.
	/// </summary>
	public partial class Resource
	{
		public partial class Array
		{
			// aapt resource value: 0x7f0c0000
			public const int NOT_EXISTING_COUNTRIES = 2131492864;
		}
	}
}
