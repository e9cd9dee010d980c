using Android.Content;
using Android.Views;
using Android.Widget;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// An adapter of items of type T that keeps the context it was made with.
	/// </summary>
	public abstract class BaseAdapterExt<T> : BaseAdapter
	{
		protected Context m_ctx;

		protected BaseAdapterExt( Context _ctx)
		{
			m_ctx = _ctx;
		}

		public abstract T this[int _pos] { get; }

		public LayoutInflater GetLayoutInflater()
		{
			return LayoutInflater.From( m_ctx);
		}
	}
}
