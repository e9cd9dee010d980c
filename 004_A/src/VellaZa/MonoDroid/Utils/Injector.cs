using System.Reflection;
using Android.Views;

namespace VellaZa.MonoDroid.Utils
{
	public static class Injector
	{
		/// <summary>
		/// Sets each [View] field of the target (its base classes' too) to the view of that id under
		/// the root, which is the target itself when none is given. A view of another type than the
		/// field's fails as a cast would.
		/// </summary>
		public static void Inject( this object _target, View _viwRoot = null)
		{
			View root = _viwRoot ?? (View) _target;
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for ( var type = _target.GetType(); type != null; type = type.BaseType)
			{
				foreach ( var fi in type.GetFields( flags))
				{
					var attr = fi.GetCustomAttribute<ViewAttribute>();
					if ( attr == null)
						continue;
					int nId = attr.Name == null ? attr.Id : root.Resources.GetIdentifier( attr.Name, "id", root.Context.PackageName);
					fi.SetValue( _target, root.FindViewById( nId));
				}
			}
		}
	}
}
