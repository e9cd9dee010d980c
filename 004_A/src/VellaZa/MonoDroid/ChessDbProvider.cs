/*
 * Registers a content provider that starts without doing any work and refuses every operation on
 * its data.
 */
using System;
using Android.Content;
using Android.Database;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The chess database provider: nothing queries it, so it only starts.
	/// </summary>
	public class ChessDbProvider : ContentProvider
	{
		public ChessDbProvider()
		{
		}

		public override bool OnCreate()
		{
			// Returning true reports a successful start to Android, since there is nothing to
			// open.
			return true;
		}

		public override ICursor Query( Android.Net.Uri _uri, string[] _projection, string _strSelection, string[] _selectionArgs, string _strSortOrder)
		{
			// This query method, and each data method below, throws NotSupportedException, so any
			// caller that uses this provider gets an exception rather than a result.
			throw new NotSupportedException();
		}

		public override string GetType( Android.Net.Uri _uri)
		{
			throw new NotSupportedException();
		}

		public override Android.Net.Uri Insert( Android.Net.Uri _uri, ContentValues _values)
		{
			throw new NotSupportedException();
		}

		public override int Delete( Android.Net.Uri _uri, string _strSelection, string[] _selectionArgs)
		{
			throw new NotSupportedException();
		}

		public override int Update( Android.Net.Uri _uri, ContentValues _values, string _strSelection, string[] _selectionArgs)
		{
			throw new NotSupportedException();
		}
	}
}
