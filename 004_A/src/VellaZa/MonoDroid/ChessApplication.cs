using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Runtime;
using ChessFrameWork;
using FrameWork;
using VellaZa.MonoDroid.Utils;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The application of a chess app: it keeps the current game (saved to the preferences when
	/// AutoSave is on), the games added to its history in this run, and its files under the app's
	/// data folder.
	/// </summary>
	public class ChessApplication : Application
	{
		private const string LOGTAG = "ChessApplication";
		private const string CURRENT_GAME_KEY = "CurrentGame";

		private readonly List<CBGame> m_lstHistory = new List<CBGame>();

		public ChessApplication( IntPtr _jHndl, JniHandleOwnership _trans)
			: base( _jHndl, _trans)
		{
			ChessAppInst.Current = this;
		}

		public override void OnCreate()
		{
			base.OnCreate();
			InitLogging();
		}

		/// <summary>
		/// FrameWork's Logger writes to standard error; this notes the start there.
		/// </summary>
		protected virtual void InitLogging()
		{
			Logger.Info( LOGTAG, "{0} started", PackageName);
		}

		public bool AutoSave { get; set; }

		/// <summary>
		/// The package of the app that unlocks all features, when there is one.
		/// </summary>
		public virtual string AppToBuyToUseAll
		{
			get { return null; }
		}

		public virtual bool CanUseOnlineBook
		{
			get { return false; }
		}

		public virtual bool CanUseOnlineDB
		{
			get { return false; }
		}

		/// <summary>
		/// The layouts of the settings pages.
		/// </summary>
		public virtual int[] Settings
		{
			get { return new int[0]; }
		}

		public IEnumerable<int> BookSettings
		{
			get { return new int[0]; }
		}

		public IEnumerable<int> EngineSettings
		{
			get { return new int[0]; }
		}

		/// <summary>
		/// Keeps the game in the history of this run.
		/// </summary>
		public void AddToHistory( CBGame _gm)
		{
			m_lstHistory.Add( _gm);
		}

		/// <summary>
		/// The game last set, else the one last saved.
		/// </summary>
		public CBGame CurrentGame
		{
			get { return m_gmCurrent ?? ( m_gmCurrent = ConfigUtil.GetCfgObj<CBGame>( this, CURRENT_GAME_KEY, null)); }
			set { m_gmCurrent = value; }
		}

		private CBGame m_gmCurrent;

		/// <summary>
		/// Keeps the current game in the preferences when AutoSave is on.
		/// </summary>
		public void SaveGameState()
		{
			if ( AutoSave && m_gmCurrent != null)
				ConfigUtil.SetCfgObj( this, CURRENT_GAME_KEY, m_gmCurrent);
		}

		/// <summary>
		/// The path of a file in the app's files folder.
		/// </summary>
		public string GetLocalPath( string _strFile)
		{
			return Path.Combine( FilesDir.AbsolutePath, _strFile);
		}

		/// <summary>
		/// The path of a file in a subfolder of the app's files folder, which is created.
		/// </summary>
		public string GetInternalPath( string _strDir, string _strFile)
		{
			return Path.Combine( Directory.CreateDirectory( GetLocalPath( _strDir)).FullName, _strFile);
		}
	}
}
