/*
 * Shows a compact summary of a payment account: it inflates viw_pymt_acc_info into itself, injects
 * the four item views, and fills them again each time PaymentAccountData is assigned.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;

using FlagsRes;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using FrameWork;

namespace PlayChess
{
    public class PaymentAccountShortView : FrameLayout
    {
        [View(Resource.Id.ITM_DUCATES)]
        private VarValItemView ducatesItem;
        [View(Resource.Id.ITM_EXPIRY)]
        private VarValItemView expiryItem;
        [View(Resource.Id.ITM_EXPIRY_MOBILE)]
        private VarValItemView mobileExpiryItem;
        [View(Resource.Id.ITM_EXPIRY_PREMIUM)]
        private VarValItemView premiumExpiryItem; 

        private CBPaymentAccountData accountData;

        // Constructor used when inflating from XML
        public PaymentAccountShortView(Context context, IAttributeSet attrs)
            : base(context, attrs) {
                // Both constructors run Init, so the child views exist however the view is
                // created.
                Init();
        }

        public PaymentAccountShortView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle) {
                Init();
        }


        private void Init()
        {
            var infl = LayoutInflater.From(Context);

            // The using block disposes the inflater once inflation and injection are done.
            using (infl)
            {
                // Injection has to follow inflation, because the fields are looked up among the
                // children just inflated.
                infl.Inflate(Resource.Layout.viw_pymt_acc_info, this, true);

                // initialize inject container: 
                Injector.Inject(this);
            }
        }
        public CBPaymentAccountData PaymentAccountData
        {
            get { return accountData; }
            set
            {
                accountData = value;
                // Assigning the property refreshes the display right away, even when the same
                // object is assigned again.
                UpdateView(); 
            }
        }
        private void UpdateView()
        {
            // A null account leaves whatever values were shown before.
            if (accountData == null)
            {
                return; 
            }

            ducatesItem.Val = accountData.Ducates;
            
            expiryItem.Val = accountData.Expiry.ToLocalizedString();
            mobileExpiryItem.Val = accountData.MobileExpiry.ToLocalizedString();
            premiumExpiryItem.Val = accountData.PremiumExpiry.ToLocalizedString();
        }
    }
}
