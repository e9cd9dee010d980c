/*
 * Finds the members marked [Retain] by walking the object's class chain, and writes each one's
 * value into a Bundle or reads it back, picking the Bundle call from the member's declared type.
 * Save and Restore share Walk, which hands each member's key, type, getter and setter to a
 * callback. Restore reads an IDataBufferSerializable as a byte array and rebuilds the member's
 * type from it with FromBytes.
 */
using System;
using System.Reflection;
using Android.OS;
using FrameWork;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Saves the [Retain] fields and properties of an object to a Bundle and restores them from it.
	/// Kept types: bool, int, string, byte[] and IDataBufferSerializable.
	/// </summary>
	public static class Retainer
	{
		public static void Save( Bundle _bnd, object _obj)
		{
			Walk( _obj, ( strKey, type, get, set) =>
			{
				object val = get();
				// The declared type decides the call, so a member typed as object or long throws
				// NotSupportedException even when its value would fit.
				if ( type == typeof( bool))
					_bnd.PutBoolean( strKey, (bool) val);
				else if ( type == typeof( int))
					_bnd.PutInt( strKey, (int) val);
				else if ( type == typeof( string))
					_bnd.PutString( strKey, (string) val);
				else if ( type == typeof( byte[]))
					_bnd.PutByteArray( strKey, (byte[]) val);
				else if ( typeof( IDataBufferSerializable).IsAssignableFrom( type))
					_bnd.PutDataBufferSerializable( strKey, (IDataBufferSerializable) val);
				else
					throw new NotSupportedException( "Retain of " + type);
			});
		}

		/// <summary>
		/// Members whose key the bundle lacks keep their values; a null bundle restores nothing.
		/// </summary>
		public static void Restore( Bundle _bnd, object _obj)
		{
			if ( _bnd == null)
				return;
			Walk( _obj, ( strKey, type, get, set) =>
			{
				if ( !_bnd.ContainsKey( strKey))
					return;
				if ( type == typeof( bool))
					set( _bnd.GetBoolean( strKey));
				else if ( type == typeof( int))
					set( _bnd.GetInt( strKey));
				else if ( type == typeof( string))
					set( _bnd.GetString( strKey));
				else if ( type == typeof( byte[]))
					set( _bnd.GetByteArray( strKey));
				else if ( typeof( IDataBufferSerializable).IsAssignableFrom( type))
					set( DataBufferSerializableExt.FromBytes( _bnd.GetByteArray( strKey), type));
				else
					throw new NotSupportedException( "Retain of " + type);
			});
		}

		static void Walk( object _obj, Action<string, Type, Func<object>, Action<object>> _act)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			// DeclaredOnly plus the BaseType loop reaches private members of base classes too; two
			// members with the same key share one bundle entry, and on Save the base class's
			// value, written last, wins.
			for ( var type = _obj.GetType(); type != null; type = type.BaseType)
			{
				foreach ( var fi in type.GetFields( flags))
				{
					var attr = fi.GetCustomAttribute<RetainAttribute>();
					if ( attr != null)
						_act( attr.Key ?? fi.Name, fi.FieldType, () => fi.GetValue( _obj), v => fi.SetValue( _obj, v));
				}
				foreach ( var pi in type.GetProperties( flags))
				{
					var attr = pi.GetCustomAttribute<RetainAttribute>();
					if ( attr != null)
						_act( attr.Key ?? pi.Name, pi.PropertyType, () => pi.GetValue( _obj), v => pi.SetValue( _obj, v));
				}
			}
		}
	}
}
