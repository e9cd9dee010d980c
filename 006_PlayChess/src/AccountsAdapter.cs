/*
 * Every row is read live from the accounts manager, and no copy is kept. Count, the indexer and
 * GetView all ask the manager by position, and GetItemId returns the position itself, so ids
 * follow the manager's current order.
 */
using Android.Content;
using Android.Views;
using FrameWork;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
	/// <summary>
	/// The stored accounts in the accounts manager's order, each row an AcctView that reports to
	/// ParentFragment.
	/// </summary>
	public class AccountsAdapter : BaseAdapterExt<AuthenticationData>
	{
		private readonly CBAccountsManager m_mgr;

		public AccountsAdapter(CBAccountsManager _mgr, Context _ctx) : base(_ctx)
		{
			m_mgr = _mgr;
		}

		public AccountsFragment ParentFragment { get; set; }

		public override AuthenticationData this[int _pos]
		{
			get { return m_mgr.GetAuthData(_pos); }
		}

		public override int Count
		{
			get { return m_mgr.Count; }
		}

		public override long GetItemId(int _pos)
		{
			return _pos;
		}

		public override View GetView(int _pos, View _viwReuse, ViewGroup _viwParent)
		{
			// A recycled row is reused only if it is an AcctView. ParentFragment is set again on
			// every call, because a reused row keeps the value it had before.
			var viw = _viwReuse as AcctView ?? new AcctView(m_ctx);
			viw.ParentFragment = ParentFragment;
			m_mgr.GetAccount(_pos, out string strUID, out byte[] arrPic, out PlayerRankType eRank, out CBNCode eNat);
			viw.Set(_pos, strUID, arrPic, eRank, eNat);
			return viw;
		}
	}
}
