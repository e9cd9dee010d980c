/*
 * Serialization runs through one path in both directions: ToBytes has the object write itself into
 * a DataBuffer, and Bytes cuts that buffer's contents into a byte array stored under the key.
 * FromBytes reverses this by wrapping the stored array in a DataBuffer and letting a fresh
 * instance read itself back. Arrays share a single buffer and byte array instead of one per item.
 * Reading expects the same type that was written, because the bytes carry no type information.
 */
using System;
using Android.Content;
using Android.OS;
using FrameWork;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Keeps IDataBufferSerializable objects in bundles and intents as the bytes their
	/// WriteToDataBuffer gives; reading makes a new object (through its parameterless constructor,
	/// public or not) and fills it with ReadFromDataBuffer. A missing key reads as null.
	/// </summary>
	public static class DataBufferSerializableExt
	{
		public static void PutDataBufferSerializable( this Bundle _bnd, string _strKey, IDataBufferSerializable _obj)
		{
			_bnd.PutByteArray( _strKey, ToBytes( _obj));
		}

		public static T GetDataBufferSerializable<T>( this Bundle _bnd, string _strKey) where T : IDataBufferSerializable
		{
			return (T) FromBytes( _bnd.GetByteArray( _strKey), typeof( T));
		}

		/// <summary>
		/// The count, then each item.
		/// </summary>
		public static void PutDataBufferSerializableArray<T>( this Bundle _bnd, string _strKey, T[] _arr) where T : IDataBufferSerializable
		{
			// A null array is stored as a null byte array, so reading it back gives null rather
			// than an empty array.
			if ( _arr == null)
			{
				_bnd.PutByteArray( _strKey, null);
				return;
			}
			var buf = new DataBuffer();
			buf.WriteInt( _arr.Length);
			foreach ( T itm in _arr)
				itm.WriteToDataBuffer( buf);
			_bnd.PutByteArray( _strKey, Bytes( buf));
		}

		public static T[] GetDataBufferSerializableArray<T>( this Bundle _bnd, string _strKey) where T : IDataBufferSerializable
		{
			byte[] arr = _bnd.GetByteArray( _strKey);
			if ( arr == null)
				return null;
			var buf = new DataBuffer( arr, arr.Length);
			// The count written first sizes the result. For example, three items stored give a
			// count of 3, and then three objects read one after another from the same buffer
			// position.
			var ret = new T[buf.ReadInt()];
			for ( int i = 0; i < ret.Length; i++)
			{
				ret[i] = (T) Activator.CreateInstance( typeof( T), true);
				ret[i].ReadFromDataBuffer( buf);
			}
			return ret;
		}

		public static Intent PutDataBufferSerializable( this Intent _intent, string _strKey, IDataBufferSerializable _obj)
		{
			return _intent.PutExtra( _strKey, ToBytes( _obj));
		}

		/// <summary>
		/// This only forwards, so a typed object goes through the same byte path as
		/// PutDataBufferSerializable.
		/// </summary>
		public static Intent PutExtra<T>( this Intent _intent, string _strKey, T _obj) where T : IDataBufferSerializable
		{
			return _intent.PutDataBufferSerializable( _strKey, _obj);
		}

		/// <summary>
		/// Null (default) from a null intent too.
		/// </summary>
		public static T GetDataBufferSerializable<T>( this Intent _intent, string _strKey) where T : IDataBufferSerializable
		{
			return _intent == null ? default( T) : (T) FromBytes( _intent.GetByteArrayExtra( _strKey), typeof( T));
		}

		internal static byte[] ToBytes( IDataBufferSerializable _obj)
		{
			if ( _obj == null)
				return null;
			var buf = new DataBuffer();
			_obj.WriteToDataBuffer( buf);
			return Bytes( buf);
		}

		internal static object FromBytes( byte[] _arr, Type _type)
		{
			if ( _arr == null)
				return null;
			var obj = (IDataBufferSerializable) Activator.CreateInstance( _type, true);
			obj.ReadFromDataBuffer( new DataBuffer( _arr, _arr.Length));
			return obj;
		}

		static byte[] Bytes( DataBuffer _buf)
		{
			// Only the first GetLength bytes of the buffer's array are copied, so the stored array
			// holds exactly what was written.
			byte[] arr = new byte[_buf.GetLength()];
			Array.Copy( _buf.GetPBuffer(), arr, arr.Length);
			return arr;
		}
	}
}
