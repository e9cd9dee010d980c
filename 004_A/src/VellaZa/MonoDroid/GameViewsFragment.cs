using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The game views beside a board (its target fragment, the IHost): the notation, which the
	/// host's controller keeps in step. It carries the id the game layouts give their notation.
	/// </summary>
	public class GameViewsFragment : Fragment
	{
		public interface IHost
		{
			EngDBGameController EngDBGameController { get; }
		}

		const int NOTATION_ID = 2131427934;

		NotationView m_viwNota;

		IHost Host
		{
			get { return (IHost) TargetFragment; }
		}

		public override View OnCreateView( LayoutInflater _infl, ViewGroup _viwParent, Bundle _saved)
		{
			m_viwNota = new NotationView( Context) { Id = NOTATION_ID };
			return m_viwNota;
		}

		public override void OnActivityCreated( Bundle _saved)
		{
			base.OnActivityCreated( _saved);
			Host.EngDBGameController.Add( m_viwNota);
		}

		public override void OnDestroyView()
		{
			Host.EngDBGameController.Remove( m_viwNota);
			base.OnDestroyView();
		}
	}
}
