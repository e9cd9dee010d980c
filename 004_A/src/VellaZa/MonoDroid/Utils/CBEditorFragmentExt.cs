using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// An editor of a T: Data comes from the arguments (or the saved state). Save validates the
	/// views first (the validation attributes of the [View] fields, then IsDataValid, or
	/// IsDataValidAsync when ValidatesAsync); a failed rule shows its message on the failed view
	/// and nothing is saved. Else SaveData takes the views into Data and the host activity
	/// (a CBEditorActivity) returns it.
	/// </summary>
	public class CBEditorFragmentExt<T> : CBFragmentExt
	{
		public const string PARAM_DATA = "Data";

		public CBEditorFragmentExt()
		{
		}

		/// <summary>
		/// The data context of the views: set anew, it fills them again once they are there.
		/// </summary>
		[Retain( PARAM_DATA)]
		public T Data
		{
			get { return m_data; }
			set
			{
				m_data = value;
				if ( View != null)
					LoadData();
			}
		}
		T m_data;

		protected virtual bool ValidatesAsync
		{
			get { return false; }
		}

		/// <summary>
		/// Checks the validation attributes of the [View] fields, in their order, and fills the
		/// context from the first rule that fails.
		/// </summary>
		protected virtual bool IsDataValid( ValidationContext _ctxVal)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for ( var type = GetType(); type != null; type = type.BaseType)
			{
				foreach ( var fi in type.GetFields( flags))
				{
					var viw = fi.GetValue( this) as View;
					foreach ( var rule in fi.GetCustomAttributes<ValidatorAttribute>())
					{
						if ( viw != null && !rule.IsValid( viw, View))
						{
							_ctxVal.FailedView = viw;
							_ctxVal.Message = rule.GetMessage( Context);
							return false;
						}
					}
				}
			}
			return true;
		}

		protected virtual Task<bool> IsDataValidAsync( ValidationContext _ctxVal)
		{
			return Task.FromResult( IsDataValid( _ctxVal));
		}

		/// <summary>
		/// The checks of IsDataValid; a failure is shown on the failed view.
		/// </summary>
		public bool ValidateDataWithUI()
		{
			var ctx = new ValidationContext();
			if ( IsDataValid( ctx))
				return true;
			ShowFailure( ctx);
			return false;
		}

		protected override async void OnSaveClick( object _sender, EventArgs _args)
		{
			if ( ValidatesAsync)
			{
				var ctx = new ValidationContext();
				if ( !await IsDataValidAsync( ctx))
				{
					ShowFailure( ctx);
					return;
				}
			}
			else if ( !ValidateDataWithUI())
				return;
			// The fragment may have gone while the checks ran.
			if ( !IsAdded)
				return;
			SaveData();
			FireSave();
		}

		protected override void FireSave()
		{
			if ( Activity is IEditorHost<T> host)
				host.OnSaved( Data);
			else
				base.FireSave();
		}

		/// <summary>
		/// A text view shows the message as its error; other views in a toast.
		/// </summary>
		void ShowFailure( ValidationContext _ctxVal)
		{
			if ( _ctxVal.FailedView is TextView txt)
				txt.Error = _ctxVal.Message;
			else if ( _ctxVal.Message != null && Context != null)
				Toast.MakeText( Context, _ctxVal.Message, ToastLength.Short).Show();
		}
	}
}
