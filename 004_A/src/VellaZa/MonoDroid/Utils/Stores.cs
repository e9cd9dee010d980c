using System;
using System.Collections.Generic;
using Android.Content;
using Android.Preferences;
using FrameWork;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Settings objects kept in the app's preferences, as their DataBuffer bytes.
	/// </summary>
	public static class ConfigUtil
	{
		private const string PREFS = "ConfigUtil";

		/// <summary>
		/// The stored object; the default when none is stored.
		/// </summary>
		public static T GetCfgObj<T>( Context _ctx, string _strKey, T _dflt) where T : IDataBufferSerializable
		{
			string str = _ctx.GetSharedPreferences( PREFS, FileCreationMode.Private).GetString( _strKey, null);
			return str == null ? _dflt : (T) DataBufferSerializableExt.FromBytes( Convert.FromBase64String( str), typeof( T));
		}

		public static void SetCfgObj<T>( Context _ctx, string _strKey, T _obj) where T : IDataBufferSerializable
		{
			_ctx.GetSharedPreferences( PREFS, FileCreationMode.Private).Edit()
				.PutString( _strKey, Convert.ToBase64String( DataBufferSerializableExt.ToBytes( _obj)))
				.Commit();
		}
	}

	/// <summary>
	/// Hands an object of any kind to a started activity of this process: the intent carries a
	/// ticket, the object stays here.
	/// </summary>
	public static class IntentParamStore
	{
		private static readonly Dictionary<string, object> s_params = new Dictionary<string, object>();

		public static void SetParam<T>( Intent _intent, string _strKey, T _obj)
		{
			string strTicket = Guid.NewGuid().ToString();
			lock ( s_params)
				s_params[strTicket] = _obj;
			_intent.PutExtra( _strKey, strTicket);
		}

		/// <summary>
		/// Default when the intent has no ticket under the key.
		/// </summary>
		public static T GetParam<T>( Intent _intent, string _strKey)
		{
			string strTicket = _intent.GetStringExtra( _strKey);
			lock ( s_params)
				return strTicket != null && s_params.TryGetValue( strTicket, out object obj) ? (T) obj : default( T);
		}
	}

	/// <summary>
	/// A random id made on the first run and kept in the preferences: the device's id.
	/// </summary>
	public class StoredRandomGuid : IGuidSource
	{
		private const string PREFS = "StoredRandomGuid";
		private const string KEY = "guid";
		private readonly Context m_ctx;

		public StoredRandomGuid( Context _ctx)
		{
			m_ctx = _ctx;
		}

		public Guid GetHWGuid()
		{
			var prefs = m_ctx.GetSharedPreferences( PREFS, FileCreationMode.Private);
			string str = prefs.GetString( KEY, null);
			if ( str != null)
				return Guid.Parse( str);
			Guid guid = Guid.NewGuid();
			prefs.Edit().PutString( KEY, guid.ToString()).Commit();
			return guid;
		}
	}
}
