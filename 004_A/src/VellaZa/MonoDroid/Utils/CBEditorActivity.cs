using System;
using Android.App;
using Android.Content;
using Android.OS;
using FrameWork;
using Fragment = Android.Support.V4.App.Fragment;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// The host of an editor fragment of TData. Its Data is kept in its intent under
	/// CBEditorFragmentExt.PARAM_DATA, so that the result, a copy of the intent, carries the data
	/// and the extras the editor was started with. The fragment gets the data in its arguments;
	/// when it saves, the activity ends with Ok.
	/// </summary>
	public class CBEditorActivity<TData, TFrag, TMarchaller> : CBActivityExt, IEditorHost<TData>
		where TFrag : CBEditorFragmentExt<TData>, new()
		where TMarchaller : IMarchaller<TData>, new()
	{
		private const string PARAM_DATA = CBEditorFragmentExt<TData>.PARAM_DATA;
		private const string FRAG_TAG = "CBEditorFragment";

		public TData Data
		{
			get { return new TMarchaller().Get( Intent, PARAM_DATA); }
			set { new TMarchaller().Put( Intent, PARAM_DATA, value); }
		}

		/// <summary>
		/// The fragment is made on a fresh start only; after a restore the fragment manager brings
		/// it back. InitAddFrag sees it either way.
		/// </summary>
		protected override void InitControls( Bundle _bundle)
		{
			base.InitControls( _bundle);
			TFrag frag;
			if ( _bundle == null)
			{
				var args = new Bundle();
				new TMarchaller().Put( args, PARAM_DATA, Data);
				InitAddParams( args);
				frag = new TFrag { Arguments = args };
				InstallContentFragment( frag, FRAG_TAG);
			}
			else
				frag = (TFrag) SupportFragmentManager.FindFragmentByTag( FRAG_TAG);
			InitAddFrag( frag);
		}

		/// <summary>
		/// Adds to the fragment's arguments.
		/// </summary>
		protected virtual void InitAddParams( Bundle _bundle)
		{
		}

		protected virtual void InitAddFrag( TFrag _frag)
		{
		}

		/// <summary>
		/// Adds to the result intent, which already holds the data.
		/// </summary>
		protected virtual void InitAddResult( TData _data, Intent _resIntent)
		{
		}

		/// <summary>
		/// Copies the extra of this key from the intent into the fragment's arguments.
		/// </summary>
		protected void MarchallToFrag<T, TM>( string _strKey, Bundle _bundle) where TM : IMarchaller<T>, new()
		{
			var m = new TM();
			m.Put( _bundle, _strKey, m.Get( Intent, _strKey));
		}

		void IEditorHost<TData>.OnSaved( TData _data)
		{
			Data = _data;
			var res = new Intent( Intent);
			InitAddResult( _data, res);
			SetResult( Result.Ok, res);
			Finish();
		}

		public static void StartActivityForResult<TAct>( Fragment _host, int _nReqCode, TData _data, Action<Intent> _actAddInit) where TAct : Activity
		{
			var intent = new Intent( _host.Context, typeof( TAct));
			new TMarchaller().Put( intent, PARAM_DATA, _data);
			if ( _actAddInit != null)
				_actAddInit( intent);
			_host.StartActivityForResult( intent, _nReqCode);
		}

		/// <summary>
		/// The data of a result; null (default) without one.
		/// </summary>
		public static TData GetData( Intent _intent)
		{
			return _intent == null ? default( TData) : new TMarchaller().Get( _intent, PARAM_DATA);
		}

		/// <summary>
		/// A result intent as the editor gives when it saves this data.
		/// </summary>
		public static Intent FakeResults( TData _data)
		{
			var intent = new Intent();
			new TMarchaller().Put( intent, PARAM_DATA, _data);
			return intent;
		}
	}

	public class CBEditorActivity<TData, TFrag> : CBEditorActivity<TData, TFrag, TDataBufferMarchaller<TData>>
		where TData : IDataBufferSerializable
		where TFrag : CBEditorFragmentExt<TData>, new()
	{
	}

	/// <summary>
	/// The activity an editor fragment hands its saved data to.
	/// </summary>
	internal interface IEditorHost<T>
	{
		void OnSaved( T _data);
	}
}
