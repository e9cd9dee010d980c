using System.Threading;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The game controller of the boards that may have engine views beside them.
	/// </summary>
	public class EngDBGameController : DBGameController
	{
		public EngDBGameController( SynchronizationContext _ctx) : base( _ctx)
		{
		}
	}
}
