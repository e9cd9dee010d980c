using System;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Marks a field that Injector.Inject sets to the view of this id, or of the id of this name.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field)]
	public class ViewAttribute : Attribute
	{
		public ViewAttribute( int _nId) { Id = _nId; }
		public ViewAttribute( string _strName) { Name = _strName; }

		public int Id { get; private set; }
		public string Name { get; private set; }
	}
}
