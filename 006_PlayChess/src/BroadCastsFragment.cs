/*
 * Shows a list of broadcast games, narrowed by a stack of filters. The top of the stack is the
 * active filter. Item actions push a narrower copy of it, and Back pops one level. The filter
 * screen's result replaces everything above the bottom entry. ShowFilter pushes each change to the
 * adapter and refreshes the menu. The stack is saved to the bundle and rebuilt in OnCreate.
 * Tapping a row loads that game and opens the server watch screen. The "more" button records the
 * row in ActionIndex, which the watch-filter menu handlers read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using ChessFrameWork.UIControllers;
using ChessUI;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
    public class BroadCastsFragment : 
                Android.Support.V4.App.ListFragment,
                MenuItemCompat.IOnActionExpandListener,
                BroadCastItemView.IListener,
                IItemListener<BroadCastItemView>
    {
        public const string TAG = "BroadCastsFragment";
        /// <summary>
        /// Bundle key under which OnSaveInstanceState stores the filter stack and OnCreate reads it
        /// back.
        /// </summary>
        const string    STK = "STK";

        /// <summary>
        /// Request codes that OnActivityResult uses to tell the filter screen's result from the
        /// watch screen's.
        /// </summary>
        private const int   RQ_FILTER = 1;
        private const int   RQ_WATCH_SRV_GAME = 2;

        readonly ExpiryCheck    m_xc;

        /// <summary>
        /// Starts with one Empty entry, so ActiveFilter has something to Peek before anything is
        /// pushed. SetFilter never pops below this bottom entry.
        /// </summary>
        readonly Stack<BroadCastFilter> m_stkFlt = new Stack<BroadCastFilter>(new[] { BroadCastFilter.Empty });
        
        /// <summary>
        /// Row position of the last "more" click. StartFilterByAction uses it to pick the list item
        /// whose header feeds the new filter.
        /// </summary>
        public int ActionIndex { get; set; }

        public BroadCastsFragment()
        {
            // With the instance retained, the filter stack survives configuration changes, while
            // the view is still rebuilt.
            RetainInstance = true;
            HasOptionsMenu = true;
            m_xc = new ExpiryCheck(this);
        }

        public override void OnCreate(Bundle _bundle)
        {
            base.OnCreate(_bundle);

            BroadCastFilter[] arrFlts = null;

            if (_bundle != null)
            {
                // The saved array is top-first, because it comes from Stack.ToArray in
                // OnSaveInstanceState.
                arrFlts = _bundle.GetDataBufferSerializableArray<BroadCastFilter>(STK);
            }

            if (arrFlts != null)
            {
                // Drops the default Empty entry so the restored stack replaces it instead of
                // sitting on top of it.
                m_stkFlt.Clear();
            
                // Reversing restores the original order. For example, a stack Empty, F1, F2 (top)
                // saves as [F2, F1, Empty]. Reversed, that is Empty, F1, F2, and pushing in that
                // order leaves F2 on top again.
                foreach (BroadCastFilter fl in arrFlts.Reverse())
                {
                    m_stkFlt.Push(fl);
                }
             
            }
        }

        public override View OnCreateView
        (
            LayoutInflater  _infl,
            ViewGroup       _viwParent,
            Bundle          _saved
        )
        {
            View viw              = base.OnCreateView(_infl, _viwParent, _saved);
            
            // The list view itself comes from ListFragment; this only turns on the action bar's Up
            // arrow.
            InitControls(_saved);
            
            return viw;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The expiry check runs only while the fragment is resumed; OnPause stops it.
            m_xc.StartCheckExpiry();
        }

        protected void InitControls(Bundle _bundle)
        {
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        /// <summary>
        /// Runs from OnActivityCreated. It builds a new adapter on the lobby manager using
        /// whichever filter is active at that moment, and sets this fragment as the adapter's row
        /// listener.
        /// </summary>
        protected void LoadData()
        {
            var app =   ((PlayChessApp)ChessAppInst.Current);
            
            ListAdapter   =   new BroadCastsAdapter(app.LobbyManager, ActiveFilter, Context)
                              {
                                  Listener = this
                              };

            app.LobbyManager.SessionManager.ResignIfPending();
        }

        Stack<BroadCastFilter> StackFlt {   get { return m_stkFlt;  } }

        /// <summary>
        /// Null only when the stack is empty, which PopFilter can cause because it will remove the
        /// bottom entry too.
        /// </summary>
        BroadCastFilter ActiveFilter
        {
            get
            {
                if (!StackFlt.Any())
                {
                    return null;
                }

                return StackFlt.Peek();
            }
            set
            {
                // Unlike SetFilter, the setter also discards the bottom entry, leaving the given
                // filter as the only one.
                StackFlt.Clear();
                StackFlt.Push(value);
            }
        }

        public void PushFilter(BroadCastFilter _fltr)
        {
            // Pushing keeps the previous filter under the new one, so DoGoBack can return to it.
            StackFlt.Push(_fltr);

            ShowFilter();
        }

        void PopFilter()
        {
            if (StackFlt.Any())
            {
                StackFlt.Pop();

                ShowFilter();
            }
        }

        /// <summary>
        /// Sends the active filter to the adapter, then invalidates the options menu so
        /// OnPrepareOptionsMenu re-evaluates the clear-filter item.
        /// </summary>
        void ShowFilter()
        {
            ((BroadCastsAdapter)ListAdapter).Filter     = ActiveFilter;
            Activity.SupportInvalidateOptionsMenu();
        }

        /// <summary>
        /// Trims the stack down to its bottom entry, then pushes the new filter only if it is
        /// non-null and set. For example, Empty, F1, F2 with a set G becomes Empty, G. With null or
        /// an unset filter, it becomes just Empty.
        /// </summary>
        public void SetFilter(BroadCastFilter _fltr)
        {
            while (StackFlt.Count > 1)
            {
                StackFlt.Pop();
            }
         
            if ((_fltr != null) && (_fltr.IsSet))
            {
                StackFlt.Push(_fltr);
            }

            ShowFilter();
        }

        /// <summary>
        /// Callback given to WatchActions.DoLoadGame. It opens the watch screen for the session's
        /// game id, and the result returns under RQ_WATCH_SRV_GAME.
        /// </summary>
        void StartWatchGame
        (
            LWSessionManager            _mgr,
            ILWGameSession              _seshGm
        )
        {
            ServerWatchActivity.StartForResult
            (
                _host:      this,
                _reqCode:   RQ_WATCH_SRV_GAME,
                _sessionID: _seshGm.IdGame
            );
        }

        public override void OnPause()
        {
            base.OnPause();

            // Pairs with StartCheckExpiry in OnResume.
            m_xc.StopCheckExpiry();
        }

        public override void OnDestroyView()
        {
            ((BroadCastsAdapter)ListAdapter).OnDestroy();

            base.OnDestroyView();
        }

        public override void OnCreateOptionsMenu(IMenu _mnu, MenuInflater _infl)
        {
            const int   resMenu = Resource.Menu.FRAG_BROAD_CAST;

            _infl.Inflate(resMenu, _mnu);

            var item = _mnu.FindItem(ChessUI.Resource.Id.ID_CMD_QUICK_SEARCH);

            var searchView  =
            (Android.Support.V7.Widget.SearchView)MenuItemCompat.GetActionView(item);

            // Connects the search view to the host activity's searchable configuration, so queries
            // go through the platform search system.
            var searchMgr           =   Context.GetSystemService(Context.SearchService)
                                        .JavaCast<SearchManager>();

            searchView.SetSearchableInfo(searchMgr.GetSearchableInfo(Activity.ComponentName));

            // Lets OnMenuItemActionExpand fill in the query when the search item opens.
            MenuItemCompat.SetOnActionExpandListener(item, this);
        }

        public override void OnPrepareOptionsMenu(IMenu _menu)
        {
            const int   idClrFlt = Resource.Id.ID_CMD_CLEAR_BROADCAST_FILTER;

            // Clear-filter is offered only while the active filter is set; ShowFilter triggers
            // this check after each change.
            _menu.FindItem(idClrFlt).SetEnabled
            (
                ActiveFilter.IsSet
            );

            base.OnPrepareOptionsMenu(_menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _itm)
        {
            // Handle receives the item id. The methods below tagged with HandlerAttribute carry
            // the ids handled this way, and unhandled ids fall through to the base class.
            if (this.Handle(Context, _itm.ItemId))
            {
                return true;
            }

            return base.OnOptionsItemSelected(_itm);
        }

        [HandlerAttribute(Resource.Id.ID_CMD_CLEAR_BROADCAST_FILTER)]
        void DoClearFilter()
        {
            // Clearing is SetFilter with an unset filter, which leaves only the bottom stack
            // entry.
            SetFilter(BroadCastFilter.Empty);
        }

        [HandlerAttribute(Resource.Id.ID_CMD_FILTER)]
        void DoFilter()
        {
            // The filter screen edits a clone, so the stack is untouched unless a result comes
            // back with Ok.
            var fltr    =   ActiveFilter.Clone();

            FilterActivity.StartActivityForResult(this, RQ_FILTER, fltr);
        }

        /// <summary>
        /// Copies the active filter, lets the action fill in fields from the header of the row at
        /// ActionIndex, and pushes the copy. The previous filter stays one Back press away.
        /// </summary>
        void StartFilterByAction(Action<CHeader, BroadCastFilter> _act)
        { 
            var itm     = ((BroadCastsAdapter)ListAdapter)[ActionIndex];
            var fltr    = ActiveFilter.Clone();

            var header  = itm.GetHeader();

            _act(header, fltr);

            PushFilter(fltr);
        }

        [HandlerAttribute(Resource.Id.ID_CMD_WATCH_B)]
        void DoWatchB()
        {
            // Restricts the list to both of the game's players at once, while the next two
            // handlers restrict to one side each.
            StartFilterByAction((hdr, fltr) => { fltr.WhiteMask = hdr.White; fltr.BlackMask = hdr.Black; });
        }

        [HandlerAttribute(Resource.Id.ID_CMD_WATCH_BLACK)]
        void DoWatchBlack()
        {
            StartFilterByAction((hdr, fltr) => { fltr.BlackMask = hdr.Black; });
        }

        [HandlerAttribute(Resource.Id.ID_CMD_WATCH_W)]
        void DoWatchW()
        {
            StartFilterByAction((hdr, fltr) => { fltr.WhiteMask = hdr.White; });
        }

        [HandlerAttribute(Resource.Id.ID_CMD_WATCH)]
        void DoWatch()
        {
            // Narrows by the game's event instead of by player.
            StartFilterByAction((hdr, fltr) => { fltr.EventMask = hdr.Event; });
        }

        public override void OnActivityCreated(Bundle _saved)
        {
            base.OnActivityCreated(_saved);

            // Builds the adapter here rather than in OnCreate, because it needs the app's lobby
            // manager and the restored filter stack.
            LoadData();
        }

        public override void OnActivityResult
        (
            int     _requestCode,
            int     _resultCode,
            Intent  _data
        )
        {
            // If the app was killed in the background, the result is dropped entirely.
            if (PlayChessApp.CheckKilledInBackround(this))
            {
                return;
            }

            switch (_requestCode)
            {
            case RQ_FILTER:
                if (_resultCode != (int)Result.Ok)
                {
                    return;
                }

                var done    = FilterActivity.GetData(_data);

                // The returned data is copied into a new BroadCastFilter, and SetFilter then
                // replaces every stacked filter above the bottom entry.
                var fltr    = new BroadCastFilter();
                
                done.CopyTo(fltr);

                SetFilter(fltr);

                return;

            case RQ_WATCH_SRV_GAME:
                // Runs whatever the result code, and returns without calling base.
                ServerGameActivity.CleanUpSession();
                return;
            }

            base.OnActivityResult(_requestCode, _resultCode, _data);
        }

        /// <summary>
        /// Returns true when Back was used up by popping one filter level. Returns false when the
        /// caller should handle Back itself, which includes whenever _bTakeAction is false.
        /// </summary>
        internal bool DoGoBack(bool _bTakeAction)
        {
            if (_bTakeAction)
            {
                if (ActiveFilter != null)
                {
                    if (ActiveFilter.IsSet)
                    {
                        PopFilter();

                        return true;
                    }
                }
            }

            return false;
        }

        public override void OnSaveInstanceState(Bundle _bnd)
        {
            base.OnSaveInstanceState(_bnd);

            // Saved top-first; OnCreate reverses the array to rebuild the same order.
            _bnd.PutDataBufferSerializableArray(STK, m_stkFlt.ToArray());
        }

        public bool OnMenuItemActionCollapse(IMenuItem _itm)
        {
            // Returning true lets the search item collapse.
            return true;
        }

        public bool OnMenuItemActionExpand(IMenuItem _itm)
        {
            var strDesc =   ActiveFilter.ToString();
        
            ((Android.Support.V7.Widget.SearchView)_itm.ActionView).SetQuery(strDesc, false);

            return true;
        }

        public void OnMoreClicked(BroadCastItemView _viw, View _viwSender)
        {
            ActionIndex = _viw.Position;

            // Shows the row's action menu anchored at the tapped button, with this fragment passed
            // as the menu argument.
            PopupCompatUtil.Show
            (
                _ctx:       Context, 
                _nIdsMenu:  Resource.Menu.BroadCastListItem,
                _viwAnchor: _viwSender,
                _oArg:      this
            );
        }

        public void OnItemClicked(BroadCastItemView _viw)
        {
            int                 inx    = _viw.Position;
            var                 item   = ((BroadCastsAdapter)ListAdapter)[inx];

             // Loads the tapped game and hands StartWatchGame in as the step that opens the watch
             // screen.
             WatchActions.DoLoadGame(this, item, StartWatchGame);
        }
    }
}
