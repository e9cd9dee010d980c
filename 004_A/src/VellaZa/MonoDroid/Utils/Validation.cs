using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using FrameWork;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Where a validation failed and why.
	/// </summary>
	public class ValidationContext
	{
		public View FailedView { get; set; }
		public string Message { get; set; }
	}

	/// <summary>
	/// A rule on the text of a [View] field of a CBEditorFragmentExt. Its message is the string
	/// resource of the given id, or of the name MessageID.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true)]
	public abstract class ValidatorAttribute : Attribute
	{
		protected ValidatorAttribute() { }
		protected ValidatorAttribute( int _nMsgId) { MessageResID = _nMsgId; }

		public int MessageResID { get; private set; }
		public string MessageID { get; set; }

		public string GetMessage( Context _ctx)
		{
			return _ctx.GetString( MessageID != null ? _ctx.GetResId( MessageID, "string") : MessageResID);
		}

		/// <summary>
		/// The view is the field's view, the root the fragment's view.
		/// </summary>
		public bool IsValid( View _viw, View _viwRoot)
		{
			return IsValid( ( (TextView) _viw).Text, _viwRoot);
		}

		protected abstract bool IsValid( string _strText, View _viwRoot);

		/// <summary>
		/// The text of the view of this id name under the root; there must be one.
		/// </summary>
		protected static string TextOf( View _viwRoot, string _strName)
		{
			var viw = _viwRoot.FindViewById<TextView>( _viwRoot.Context.GetResId( _strName, "id"));
			if ( viw == null)
				throw new InvalidOperationException( "No view named " + _strName);
			return viw.Text;
		}
	}

	/// <summary>
	/// Not empty, spaces aside.
	/// </summary>
	public class RequiredAttribute : ValidatorAttribute
	{
		public RequiredAttribute() { }
		public RequiredAttribute( int _nMsgId) : base( _nMsgId) { }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Trim().Length > 0; }
	}

	/// <summary>
	/// An e-mail address (spaces around aside), or empty: Required is the rule for that.
	/// </summary>
	public class EmailAttribute : ValidatorAttribute
	{
		public EmailAttribute( int _nMsgId) : base( _nMsgId) { }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Trim().Length == 0 || EMailValidator.IsValid( _strText.Trim()); }
	}

	public class MinLenAttribute : ValidatorAttribute
	{
		public MinLenAttribute( int _nMsgId) : base( _nMsgId) { }
		public int MinLen { get; set; }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Length >= MinLen; }
	}

	public class MaxLenAttribute : ValidatorAttribute
	{
		public MaxLenAttribute( int _nMsgId) : base( _nMsgId) { }
		public int MaxLen { get; set; }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Length <= MaxLen; }
	}

	/// <summary>
	/// The same text as the view named TargetView.
	/// </summary>
	public class ValEQAttribute : ValidatorAttribute
	{
		public ValEQAttribute( int _nMsgId) : base( _nMsgId) { }
		public string TargetView { get; set; }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText == TextOf( _viwRoot, TargetView); }
	}

	/// <summary>
	/// Another text than the view named TargetView.
	/// </summary>
	public class ValNEQAttribute : ValidatorAttribute
	{
		public ValNEQAttribute( int _nMsgId) : base( _nMsgId) { }
		public string TargetView { get; set; }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText != TextOf( _viwRoot, TargetView); }
	}

	/// <summary>
	/// A password with letters and digits both.
	/// </summary>
	public class PWDSafetyAttribute : ValidatorAttribute
	{
		public PWDSafetyAttribute( int _nMsgId) : base( _nMsgId) { }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Any( char.IsLetter) && _strText.Any( char.IsDigit); }
	}

	/// <summary>
	/// A user id of letters, digits, '_', '-' and '.' only (spaces around aside).
	/// </summary>
	public class UIDValidityAttribute : ValidatorAttribute
	{
		public UIDValidityAttribute( int _nMsgId) : base( _nMsgId) { }
		protected override bool IsValid( string _strText, View _viwRoot) { return _strText.Trim().All( c => char.IsLetterOrDigit( c) || c == '_' || c == '-' || c == '.'); }
	}

	/// <summary>
	/// A minimum and a maximum field: valid when the minimum is not above the maximum.
	/// </summary>
	public class MinMaxPairHandler : IDisposable
	{
		private EditText m_txtMin;
		private EditText m_txtMax;

		public MinMaxPairHandler( EditText _txtMin, EditText _txtMax)
		{
			m_txtMin = _txtMin;
			m_txtMax = _txtMax;
		}

		/// <summary>
		/// A failure names the maximum field and the string resource of this id.
		/// </summary>
		public bool IsValid( ValidationContext _ctxVal, int _nMsgId)
		{
			if ( m_txtMin.GetIntValue() <= m_txtMax.GetIntValue())
				return true;
			_ctxVal.FailedView = m_txtMax;
			_ctxVal.Message = m_txtMax.Context.GetString( _nMsgId);
			return false;
		}

		public void Dispose()
		{
			m_txtMin = null;
			m_txtMax = null;
		}
	}

	public static class EditTextExt
	{
		public static void SetIntValue( this EditText _txt, int _nVal)
		{
			_txt.Text = _nVal.ToString( System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 0 when the text is no number.
		/// </summary>
		public static int GetIntValue( this EditText _txt)
		{
			int n;
			return int.TryParse( _txt.Text.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out n) ? n : 0;
		}
	}
}
