/*
 * Registers an Android content provider under the authority given in the attribute. All of its
 * behaviour comes from the library base class, and the constructor only forwards to it.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;

using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
    [ContentProvider(new string[] { "vellaza.android.playchess.ChessDbProvider" })]
    [Preserve]
    public class ChessDbProvider : VellaZa.MonoDroid.ChessDbProvider
    {
        public ChessDbProvider():
            base(){}
    }
}
