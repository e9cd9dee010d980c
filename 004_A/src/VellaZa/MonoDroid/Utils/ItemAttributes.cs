using System;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Marks the parameterless method that runs when the menu, popup or toolbar item of this id is
	/// picked (ItemHandler.Handle).
	/// </summary>
	[AttributeUsage( AttributeTargets.Method, AllowMultiple = true)]
	public class HandlerAttribute : Attribute
	{
		public HandlerAttribute( int _nId) { Id = _nId; }
		public int Id { get; private set; }
	}

	/// <summary>
	/// Marks a method taking the IMenuItem of this id, called when its menu is prepared
	/// (ItemHandler.Prepare).
	/// </summary>
	[AttributeUsage( AttributeTargets.Method, AllowMultiple = true)]
	public class PrepareAttribute : Attribute
	{
		public PrepareAttribute( int _nId) { Id = _nId; }
		public int Id { get; private set; }
	}

	/// <summary>
	/// Marks a field or property that Retainer saves to and restores from a Bundle, under this key
	/// or else under the member's name.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Property)]
	public class RetainAttribute : Attribute
	{
		public RetainAttribute() { }
		public RetainAttribute( string _strKey) { Key = _strKey; }
		public string Key { get; private set; }
	}
}
