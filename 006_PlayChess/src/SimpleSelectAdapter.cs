/*
 * Adapter for a list of integers. Each row shows the value as a quantity string from a plural
 * resource and, when drawables are given, the icon at the same position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using VellaZa.MonoDroid.Utils; 

namespace PlayChess
{
    public class SimpleSelectAdapter : BaseAdapterExt<int>
    {
        readonly int[] values;
        readonly int[] drawables; 
        readonly int pluralId;
        readonly int layoutId;
        

        public SimpleSelectAdapter(Context _ctx, int _idLayout, int[] _arrVals, int _idPlural, int[] _arrDrws)
            : base(_ctx)
        {
            values = _arrVals;
            drawables = _arrDrws; 
            pluralId = _idPlural;
            layoutId = _idLayout;
        }

        public override int this[int _pos]
        {
            // Items are the raw values, read by position.
            get { return values[_pos]; }
        }

        public override int Count
        {
            get { return values.Length; }
        }

        public override long GetItemId(int _pos)
        {
            // The value itself serves as the item id, so equal values share an id.
            return values[_pos];
        }

        public override View GetView(int _pos, View convertView, ViewGroup parent)
        {
            View viwRoot = null;
                
            using (var infl = GetLayoutInflater()) 
            {
                // A new row is inflated on each call.
                viwRoot = infl.Inflate(layoutId, null, false);
            }

            var tvText = viwRoot.FindViewById<TextView>(Android.Resource.Id.Text1);
            int nVal = this[_pos]; 
            // The value is both the quantity and the format argument; for 6 the plural's form for
            // six is chosen and 6 is put into it.
            tvText.Text = m_ctx.Resources.GetQuantityString(pluralId, nVal, nVal);

            var ivIcon = viwRoot.FindViewById<ImageView>(Android.Resource.Id.Icon);
            // Drawables are optional; when given, they are indexed by position and must be at
            // least as long as values.
            if (drawables != null)
            {
                ivIcon.SetImageResource(drawables[_pos]); 
            }

            return viwRoot;
        }
    }
}
