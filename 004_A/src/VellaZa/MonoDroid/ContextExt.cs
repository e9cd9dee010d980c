using Android.Content;

namespace VellaZa.MonoDroid
{
	public static class ContextExt
	{
		/// <summary>
		/// The id of the resource of this name and type, 0 when there is none.
		/// </summary>
		public static int GetResId( this Context _ctx, string _strName, string _strType)
		{
			return _ctx.Resources.GetIdentifier( _strName, _strType, _ctx.PackageName);
		}

		/// <summary>
		/// The string resource of this name, null when there is none.
		/// </summary>
		public static string GetResString( this Context _ctx, string _strName)
		{
			int n = _ctx.GetResId( _strName, "string");
			return n == 0 ? null : _ctx.GetString( n);
		}
	}
}
