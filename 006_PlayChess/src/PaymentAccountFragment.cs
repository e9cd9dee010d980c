/*
 * Shows the payment account's ducats and expiry dates and runs the in-app billing flow that turns
 * purchases into subscriptions. Once the activity exists, the billing service is connected, owned
 * "inapp" purchases are queried, and qualifying ones are consumed one at a time from
 * purchaseQueue. Each consumed purchase is mapped to a product and passed to the lobby manager's
 * subscribe call, whose completion consumes the next queued purchase or, when none remain,
 * dismisses the progress dialog and reloads account data. The buy button opens a month picker,
 * sends a Buy request and feeds the bought item into the same consume chain. Billing continuations
 * post their work to the application's synchronization context before touching views or
 * purchaseQueue, and requestId gives each billing request its own number.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Preferences;
using Android.Runtime;
using Android.Locations;
using Android.Text.Format;
using Android.Content.Res;
using Android.Util;

using View = Android.Views.View;
using AlertDialog = Android.App.AlertDialog;
using DialogFragment = Android.Support.V4.App.DialogFragment;

using FrameWork;
using FrameWork.SSubFrmwrk;
using FrameWork.Client;
using FrameWork.Client.Api;
using FrameWork.Monitors;
using FrameWork.Chess;

using EMailValidator = FrameWork.EMailValidator;
using FlagRes = FlagsRes.Resource;
using EmoRes = EmoRes.Resource;

using VellaZa;
using VellaZa.MonoDroid.Utils;
using VellaZa.MonoDroid;

using ChessFrameWork;
using ChessFrameWork.UIControllers;
using ChessFrameWork.Monitors;

using play.billing.v3; 

namespace PlayChess
{
    [CBFragmentExt(ContentViewIId = Resource.Layout.fragment_pymt_acc)]
    public class PaymentAccountFragment : CBEditorFragmentExt<CBPaymentAccountData>, IPlayListener
    {
        /// <summary>
        /// Handed to the BillingService constructor in OnCreate.
        /// </summary>
        private const string BillingKey = "YOUR_PLAY_BILLING_PUBLIC_KEY"; 
        /// <summary>
        /// FillWithPayments skips any purchase whose PurchaseTime is not strictly greater than this
        /// value, so it must be in the same unit as Purchase.PurchaseTime.
        /// </summary>
        private const long MinPurchaseTime = 1422899043000;


        private const string LogTag = "PaymentAccountFragment"; 
        /// <summary>
        /// Entry order matters: OnSelectDuration uses the first entry for test products,
        /// ShowSelectMonths lists the Months values in this order, and OnSelectedMonths maps a
        /// picked count back to its entry.
        /// </summary>
        private static readonly A.MA[] SubscriptionMonths = new[] {
            new A.MA { Months = 3 }, 
            new A.MA { Months = 6 }, 
            new A.MA { Months = 12 }
        };
        /// <summary>
        /// Parallel to SubscriptionMonths: the adapter shows drawable i beside the i-th month
        /// count, so this array needs at least as many entries.
        /// </summary>
        private static readonly int[] MonthDrawables = new[] {
            Resource.Drawable.pymt_sblr1, Resource.Drawable.pymt_sblr2, Resource.Drawable.pymt_sblr3
        };

        
        /// <summary>
        /// State of the current consume run: the purchase being consumed, the ones waiting, and the
        /// progress dialog. It is created by FillWithPayments and OnGetSubscription and set to null
        /// when a run fails or finds nothing to consume.
        /// </summary>
        private PurchaseQueue purchaseQueue;

        
        /// <summary>
        /// Post-incremented for every billing request, so GetPurchases, Buy and ConsumePurchase
        /// calls from this fragment get ids 0, 1, 2 and so on in order of sending.
        /// </summary>
        private int requestId;


        /// <summary>
        /// These four item views are filled by LoadData from the bound account data.
        /// </summary>
        [View("ITM_DUCATES")]
        private VarValItemView ducatesItem;
        [View("ITM_EXPIRY")]
        private VarValItemView expiryItem;
        [View("ITM_EXPIRY_PREMIUM")]
        private VarValItemView premiumExpiryItem;
        [View("ITM_EXPIRY_MOBILE")]
        private VarValItemView mobileExpiryItem;
        [View("BTN_BUY_MARKET_MOBILE")]
        private Button buyMarketButton;

        // Private Vars. 
        private BillingService billingService;


        // METHODS ==================================================

        /// <summary>
        /// Class Constructor. 
        /// </summary>
        public PaymentAccountFragment() { }

        public override void OnCreate(Bundle _bndSaved)
        {
            base.OnCreate(_bndSaved);

            // Created here so that it already exists when OnActivityCreated connects it and when
            // OnActivityResult forwards results to it.
            billingService = new BillingService(Activity, this, BillingKey);
        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            Logger.Debug(LogTag, "In OnActivityResult", new object[] { });
            base.OnActivityResult(requestCode, resultCode, data);

            // Every activity result goes to the billing service, which returns whether it
            // recognised the result as its own.
            bool isResponseHandled = billingService.HandleActivityResult(requestCode, resultCode, data);
        }
        public override void OnActivityCreated(Bundle _bndSaved)
        {
            base.OnActivityCreated(_bndSaved);

            // Connect android billing service. 
            var task = billingService.Connect().ContinueWith(t_isConnected => RequestPurchases()); 
        }

        private void HandleRenewSubscription()
        {
        }
        /// <summary>
        /// Reached when a consume request fails. It dismisses the progress dialog if one was shown,
        /// drops purchaseQueue so any purchases still queued are not consumed in this run, and
        /// reports the failure through OnPurchaseFault.
        /// </summary>
        private void OnPurchaseAnswer(int _resultCode, string _strRestoredTok)
        {
            if (_resultCode == 1)
            {
                HandleRenewSubscription();
            }

            if (purchaseQueue.Dialog != null)
            {
                purchaseQueue.Dialog.DismissAllowingStateLoss();
            }
            purchaseQueue = null;

            OnPurchaseFault(_resultCode, null); 
        }

        private void OnPurchaseFault(int _resultCode, string _strRestoredTok)
        {
            // provide UI update: 
            Android.Widget.Toast.MakeText(Context, Resource.String.MSG_CNGD_FAILURE, ToastLength.Short).Show();
        }

        private void RequestPurchases()
        {
            QueryPayments();
        }
        
        private void QueryPayments()
        {
            // Lists owned "inapp" purchases. Only a successful response leads anywhere; its list
            // is posted to the UI thread because the continuation runs off it.
            var task = billingService.SendRequest(new GetPurchases("inapp", requestId++)).ContinueWith(task_ => {
                if (task_.Result.Success)
                {
                    Android.App.Application.SynchronizationContext.Post(_o => FillWithPayments(task_.Result.PurchasedItems), null);
                }
            });
        }

        /// <summary>
        /// Builds purchaseQueue from the queried purchases and starts consuming the first one.
        /// Example: three purchases after MinPurchaseTime with states 0, 0 and 1 give
        /// CurrentPurchase = first and RestPurchases = [second]; the third is skipped. Unlike
        /// OnSubscriptionAnswer, this path sets no progress dialog.
        /// </summary>
        private void FillWithPayments(List<Purchase> purchases)
        {
            Logger.Debug(LogTag, "In OnPurchaseResult Callback: ", new object[] { });
            
            // A null list and an empty list both return before purchaseQueue is touched.
            if (purchases == null)
            {
                Logger.Debug(LogTag, "No new purchases to apply ", new object[] {  });
                return;
            }

            Logger.Debug(LogTag, "Apply purchases( ", new object[] { purchases.Count }); 

            if (!purchases.Any())
            {
                return;
            }

            purchaseQueue = new PurchaseQueue();
                
            foreach (var purchase_ in purchases)
            {
                // Only purchases in state 0 newer than MinPurchaseTime are consumed.
                if (purchase_.PurchaseState == 0 && purchase_.PurchaseTime > MinPurchaseTime)
                {
                   if (purchaseQueue.CurrentPurchase == null)
                    {
                        purchaseQueue.CurrentPurchase = purchase_;
                    }
                   else
                   {
                       Logger.Debug(LogTag, "Queue purchase ", new object[] { purchase_.Sku });
                       purchaseQueue.RestPurchases.Enqueue(purchase_); 
                   }
                }
            }
            
            if (purchaseQueue.CurrentPurchase != null)
            {
                Logger.Debug(LogTag, "Purchase next: ", new object[] { purchaseQueue.CurrentSku });
                ConsumePurchase(purchaseQueue.CurrentPurchase);
            }
            else
            {
                // When no purchase qualifies, the queue is dropped and no consume request is sent.
                purchaseQueue = null; 
            }
            Logger.Info(LogTag, "Completed Payments repair", new object[] { });
        }

        private void Log(String message)
        {
            // The message goes in as a format argument rather than as the format itself, so braces
            // in it are not read as placeholders.
            Logger.Debug(LogTag, "{0}", new object[] { message });
        }

        private void ReportBillingSupport(int _code, Bundle _extras)
        {
            // Only logs; the code and extras are not read.
            Logger.Debug(LogTag, "In ReportBillingSupport ", new object[] { });
        }

        public override void OnCreateOptionsMenu(IMenu _mnu, MenuInflater _infl)
        {
            _infl.Inflate(Resource.Menu.menu_account_view, _mnu);
        }
        public override void OnDestroy()
        {
            // The billing service is disposed before the base class runs its own destroy steps.
            billingService.Dispose();
            
            base.OnDestroy();
        }

        protected override void LoadData()
        {
            // get data context: 
            var dat_ = Data;

            // provide UI update: 
            ducatesItem.Val = dat_.Ducates;
            // The three expiry values are shown through ToLocalizedString.
            expiryItem.Val = dat_.Expiry.ToLocalizedString();
            mobileExpiryItem.Val = dat_.MobileExpiry.ToLocalizedString();
            premiumExpiryItem.Val = dat_.PremiumExpiry.ToLocalizedString();
        }
        protected override void InitControls(View _viwRoot)
        {
            base.InitControls(_viwRoot);
            
            // The up arrow needs the host activity to be an AppCompatActivity, because of the cast
            // on the next line.
            buyMarketButton.Click += OnBuyFromMarket;
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        [Handler(Resource.Id.MI_SELECT_SUB_DURATION)]
        private void HandleSelectDuration()
        {
            // The progress dialog travels as the async state so OnGetAccountComplete can dismiss
            // it. The method also ends a finished consume chain, reloading the account after the
            // subscriptions.
            var frg_ = ProgressDialogFragment.Show(this, Resource.String.MSG_WAI_ACCESS, null); 

            var res_ = ((PlayChessApp)ChessAppInst.Current).LobbyManager.BeginGetAccountData(
                OnGetAccountComplete, frg_); 
        }
        private void OnGetAccountComplete(IAsyncResult _ar)
        {
            // The fetched account data replaces Data.
            var dat_ = ((PlayChessApp)Activity.Application).LobbyManager.EndGetAccountData(_ar);

            // update data context:
            Data = dat_;
            
            // complete last task:
            var frg_ = _ar.AsyncState as DialogFragment; 
            // The 'as' cast lets a call with no dialog state finish without dismissing anything.
            if (frg_ != null)
            {
                frg_.DismissAllowingStateLoss(); 
            }
        }

        private void OnRenewSubscription(RenewSubscriptionAnswer _ans)
        {
            var dlg_ = new AlertDialog.Builder(Activity)
                .SetMessage(_ans.ToString())
                .Show();
        }

        /// <summary>
        /// Shows a list dialog of values and returns its result object at once, before any choice
        /// is made. A tap stores the value at the tapped row in Result and calls _cb with the
        /// activity and that result; closing the dialog without a tap never calls _cb.
        /// </summary>
        private static IAsyncResult ShowDurationSelect(Activity _dfrg_cont, int _idPlural, int[] _arrVals, int[] _arrDrws, 
            ActivityAsyncCallback _cb, object _async_state = null)
        {
            // Result starts at 0, which OnSelectedMonths takes to mean no selection.
            var res_handler_ = new TAsyncResult<int>(0, _async_state, null);

            var alt_bldr_ = new AlertDialog.Builder(_dfrg_cont);

            var adap_ = new SimpleSelectAdapter(_dfrg_cont, Resource.Layout.alrt_spinner_itm, _arrVals, 
                _idPlural, _arrDrws);

            var bldr_ = alt_bldr_.SetAdapter(adap_, (_dlg, _arg) => {

                res_handler_.Result = _arrVals[_arg.Which];

                _cb(_dfrg_cont, res_handler_);

            });

            alt_bldr_.Create().Show();

            return res_handler_;
        }
        private static int ReadDuration(IAsyncResult _ar)
        {
            // The cast only works on results returned by ShowDurationSelect.
            return ((TAsyncResult<int>)(_ar)).Result;
        }
            
        private static IAsyncResult ShowSelectMonths(Activity _dfrg_cont, 
            ActivityAsyncCallback _cb, object _async_state = null)
        {
            // Gives {3, 6, 12} for the current SubscriptionMonths.
            int[] arr_ = SubscriptionMonths.Select(_mo => _mo.Months).ToArray(); 

            return ShowDurationSelect(_dfrg_cont, Resource.Plurals.LS_MONTHS, 
                arr_, MonthDrawables, _cb, _async_state);
        }

        private static int ReadSelectMonths(IAsyncResult _ar)
        {
            return ReadDuration(_ar);
        }


        
        // EVENTS ===================================================

        /// <summary>
        /// Event occurs when selects duration for renew. 
        /// </summary>
        internal void OnSelectDuration(String _prod)
        {
            // Maps a product id before subscribing. Ids starting with "android.test." become the
            // first entry's F; otherwise the entry whose T equals the id supplies F; an unmatched
            // id is passed on unchanged. BeginSubscribe then reports to OnSubscribeAndEndWait.
            if (_prod.StartsWith("android.test."))
            {
                _prod = SubscriptionMonths.First().F;
            }
            else
            {
                var mnth_ = SubscriptionMonths.FirstOrDefault(_mo => _mo.T.Equals(_prod)); 

                if (mnth_ != null)
                {
                    _prod = mnth_.F;
                }
            }

            ((LobbyManager)((PlayChessApp)Activity.Application).LobbyManager).BeginSubscribe(
                _prod, OnSubscribeAndEndWait, null); 
        }

        
        private void OnBuyFromMarket(Object _sender, EventArgs _args)
        {
            // OnSelectedMonths receives the picked month count.
            var res_ = ShowSelectMonths(Activity, OnSelectedMonths, null); 
        }
        private void OnSelectedMonths(Activity _dfrg_cont, IAsyncResult _ar)
        {
            // Example: tapping the second row yields 6, selecting the entry with Months 6 and
            // passing its T to OnGetSubscription.
            int nMonths = ReadSelectMonths(_ar);
            if (nMonths == 0)
            {
                return; 
            }

            // First cannot fail here, since the picker only offers Months values taken from
            // SubscriptionMonths.
            A.MA msMonth = SubscriptionMonths.First(_mo => _mo.Months == nMonths);

            OnGetSubscription(msMonth.T); 
        }
        private void OnGetSubscription(String _strSub)
        {
            // A fresh queue is needed because OnSubscriptionAnswer stores the dialog and current
            // purchase in it.
            purchaseQueue = new PurchaseQueue();
            Buy billing_req = new Buy(_strSub, requestId++, "inapp", "");
            // The result is posted to the UI thread: on success the bought item goes on to be
            // consumed, otherwise the failure toast is shown.
            var task_ = billingService.SendRequest(billing_req).ContinueWith(task_buy => {
                Android.App.Application.SynchronizationContext.Post(_o => {

                    if (task_buy.Result.Success)
                    {
                        OnSubscriptionAnswer(task_buy.Result.ResponseCode, task_buy.Result.Purchase, null, null);
                    }
                    else
                    {
                        OnPurchaseFault(task_buy.Result.ResponseCode, _strSub); 
                    }
                }, null);
            }); 
        }

        /// <summary>
        /// Shows the payment wait dialog and keeps it in purchaseQueue so that the end of the
        /// chain, or a consume failure, can dismiss it. Then it consumes the bought item. The
        /// result code, payload and signature arguments are not read.
        /// </summary>
        private void OnSubscriptionAnswer(int _resultCode, Purchase _itm, 
            String _dev_pld = null, String _sig = null)
        {
            Logger.Debug(LogTag, "Purchased item {0}. ", new object[] { _itm.Sku }); 

            purchaseQueue.Dialog = ProgressDialogFragment.Create(
                this.Context, Resource.String.MSG_WAI_PAYMENT).Show(Activity.SupportFragmentManager);

            purchaseQueue.CurrentPurchase = _itm;

            // provide network processing: 
            ConsumePurchase(_itm);
        }
        /// <summary>
        /// Sends the consume request and, on the UI thread, goes on to OnPurchaseComplete on
        /// success or OnPurchaseAnswer with the response code on failure. purchaseQueue must be set
        /// before this call, because both branches read it.
        /// </summary>
        private void ConsumePurchase(Purchase _itm)
        {
            var consumen_req = new ConsumePurchase(_itm, requestId++);
            var task_ = billingService.SendRequest(consumen_req).ContinueWith(task_req => {
                Android.App.Application.SynchronizationContext.Post(_o => {

                    if (task_req.Result.Success)
                    {
                        OnPurchaseComplete(_itm.Token); 
                    }
                    else
                    {
                        OnPurchaseAnswer(task_req.Result.ResponseCode, _itm.Token); 
                    }

                }, null);
                
            }); 
        }

        private void OnPurchaseComplete(string token)
        {
            // The SKU comes from purchaseQueue.CurrentPurchase, not from the token, so
            // CurrentPurchase must still be the item just consumed.
            Logger.Debug(LogTag, "Renew purchased Id {0}. ", new object[] { purchaseQueue.CurrentSku });
            OnSelectDuration(purchaseQueue.CurrentSku); 
        }

        /// <summary>
        /// Ends one subscribe step. Example: current A with RestPurchases [B] consumes A,
        /// subscribes, then dequeues and consumes B; after B's subscribe the queue is empty, so the
        /// dialog is dismissed and the account is reloaded.
        /// </summary>
        private void OnSubscribeAndEndWait(IAsyncResult _ar)
        {
            var mgr = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
            mgr.EndSubscribe(_ar); 
            // Called after every subscribe, before the next purchase is consumed or the account is
            // reloaded.
            mgr.ResetExpires();

            if (purchaseQueue.RestPurchases.Any())
            {
                // provide next purchase to consume: 
                purchaseQueue.CurrentPurchase = purchaseQueue.RestPurchases.Dequeue(); 

                // handle next: 
                ConsumePurchase(purchaseQueue.CurrentPurchase);
            }
            else
            {
                // destroy progress dialog: 
                if (purchaseQueue.Dialog != null)
                {
                    purchaseQueue.Dialog.DismissAllowingStateLoss();
                }

                // finalize last action: 
                HandleSelectDuration(); 
            }
        }

        #region IPlayListener Members
		
        /// <summary>
        /// Connection changes cause no action; querying purchases is driven by the Connect
        /// continuation instead.
        /// </summary>
        public void Connected()
        {
        }
		
        public void Disconnected()
        {
        }
		
        #endregion

        /// <summary>
        /// Holds one consume run in order: RestPurchases is first-in first-out, and its private
        /// setter means the queue instance never changes after construction. CurrentSku needs
        /// CurrentPurchase to be set, since it reads its Sku directly.
        /// </summary>
        private class PurchaseQueue
        {
            private Purchase current;
            private Queue<Purchase> rest;
            private DialogFragment dialog; 

            public PurchaseQueue()
            {
                RestPurchases = new Queue<Purchase>();
            }

            public Purchase CurrentPurchase {
                get { return current; } 
                set { current = value; }
            }
            public Queue<Purchase> RestPurchases {
                get { return rest; }
                private set { rest = value; }
            }
            public DialogFragment Dialog {
                get { return dialog; }
                set { dialog = value; }
            }

            public String CurrentSku { get { return CurrentPurchase.Sku; } }
        }
    
    }
}
