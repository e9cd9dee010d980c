/*
 * Gives one interface for reading a typed value from an intent and for writing it into an intent
 * or a bundle, with one class for each kind of value. Code holding an IMarchaller<T> can carry a T
 * without knowing which extra or bundle call fits it. Reading back from a bundle is not part of
 * the interface.
 */
using Android.Content;
using Android.OS;
using FrameWork;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Carries a value of type T under a key in intents and bundles.
	/// </summary>
	public interface IMarchaller<T>
	{
		T Get( Intent _intent, string _strKey);
		void Put( Intent _intent, string _strKey, T _val);
		void Put( Bundle _bnd, string _strKey, T _val);
	}

	public class TDataBufferMarchaller<T> : IMarchaller<T> where T : IDataBufferSerializable
	{
		public T Get( Intent _intent, string _strKey) { return _intent.GetDataBufferSerializable<T>( _strKey); }
		public void Put( Intent _intent, string _strKey, T _val) { _intent.PutDataBufferSerializable( _strKey, _val); }
		public void Put( Bundle _bnd, string _strKey, T _val) { _bnd.PutDataBufferSerializable( _strKey, _val); }
	}

	public class ByteArrayMarchaller : IMarchaller<byte[]>
	{
		public byte[] Get( Intent _intent, string _strKey) { return _intent.GetByteArrayExtra( _strKey); }
		public void Put( Intent _intent, string _strKey, byte[] _val) { _intent.PutExtra( _strKey, _val); }
		public void Put( Bundle _bnd, string _strKey, byte[] _val) { _bnd.PutByteArray( _strKey, _val); }
	}

	public class BoolMarchaller : IMarchaller<bool>
	{
		/// <summary>
		/// A missing key reads as false, so an absent value and a stored false look the same.
		/// </summary>
		public bool Get( Intent _intent, string _strKey) { return _intent.GetBooleanExtra( _strKey, false); }
		public void Put( Intent _intent, string _strKey, bool _val) { _intent.PutExtra( _strKey, _val); }
		public void Put( Bundle _bnd, string _strKey, bool _val) { _bnd.PutBoolean( _strKey, _val); }
	}
}
