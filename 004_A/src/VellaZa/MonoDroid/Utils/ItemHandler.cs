using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Content;
using Android.Views;
using Android.Support.V7.Widget;
using Fragment = Android.Support.V4.App.Fragment;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Dispatches picked menu, popup and toolbar items to the [Handler] methods of an object, and
	/// prepares menus through its [Prepare] methods.
	/// </summary>
	public static class ItemHandler
	{
		/// <summary>
		/// Runs the [Handler] method of the item's id, if the target (or a base class) has one.
		/// The context is the one the item was picked in. True when a method ran.
		/// </summary>
		public static bool Handle( this object _target, Context _ctx, int _nItemId)
		{
			var mi = Methods<HandlerAttribute>( _target).FirstOrDefault( m => m.Value.Any( a => a.Id == _nItemId)).Key;
			if ( mi == null)
				return false;
			Invoke( mi, _target, null);
			return true;
		}

		/// <summary>
		/// Calls each [Prepare] method with the menu's item of its id, where the menu has it.
		/// </summary>
		public static void Prepare( this object _target, IMenu _menu)
		{
			foreach ( var kv in Methods<PrepareAttribute>( _target))
			{
				foreach ( var attr in kv.Value)
				{
					IMenuItem itm = _menu.FindItem( attr.Id);
					if ( itm != null)
						Invoke( kv.Key, _target, new object[] { itm });
				}
			}
		}

		/// <summary>
		/// A toolbar listener that hands its items to Handle.
		/// </summary>
		public static ActionMenuView.IOnMenuItemClickListener GetTBMenuItemClickListener( this object _target)
		{
			return new TBListener( _target);
		}

		sealed class TBListener : Java.Lang.Object, ActionMenuView.IOnMenuItemClickListener
		{
			readonly object m_target;

			public TBListener( object _target)
			{
				m_target = _target;
			}

			public bool OnMenuItemClick( IMenuItem _item)
			{
				return m_target.Handle( ( m_target as Fragment)?.Context ?? ( m_target as View)?.Context, _item.ItemId);
			}
		}

		static IEnumerable<KeyValuePair<MethodInfo, List<TAttr>>> Methods<TAttr>( object _target) where TAttr : Attribute
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for ( var type = _target.GetType(); type != null; type = type.BaseType)
			{
				foreach ( var mi in type.GetMethods( flags))
				{
					var lst = mi.GetCustomAttributes<TAttr>().ToList();
					if ( lst.Count > 0)
						yield return new KeyValuePair<MethodInfo, List<TAttr>>( mi, lst);
				}
			}
		}

		// An exception of the method leaves as itself, not wrapped.
		static void Invoke( MethodInfo _mi, object _target, object[] _args)
		{
			try
			{
				_mi.Invoke( _target, _args);
			}
			catch ( TargetInvocationException x)
			{
				ExceptionDispatchInfo.Capture( x.InnerException).Throw();
			}
		}
	}
}
