/*
 * Caches bitmaps by case-insensitive user id through weak references, so a lookup returns a bitmap
 * only while something else still holds it. Dispose recycles each bitmap that is still reachable
 * and then empties the map.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using VellaZa.MonoDroid.Utils;

public class UPicCache
{
    readonly Dictionary<string, WeakReference> _pics = new Dictionary<string, WeakReference>();
    public UPicCache()
    {
    }
    public Bitmap GetUPic(string _strUID)
    {
        // Lowering the id makes "ABC" and "abc" share one entry; a null id throws here.
        _strUID = _strUID.ToLower();
        if (_pics.ContainsKey(_strUID))
        {
            WeakReference weak = _pics[_strUID];
            if (weak.IsAlive)
            {
                if (weak.Target != null)
                {
                    return (Bitmap)weak.Target;
                }
            }
        }
        return null;
    }

    public void PutUPic(string _strUID, Bitmap _bmp)
    {
        _strUID = _strUID.ToLower();
        // Replaces any earlier entry for this id without keeping the bitmap alive.
        _pics[_strUID] = new WeakReference(_bmp);
    }
    public void Dispose()
    {
        foreach (var weakBmp in _pics.Values)
        {
            if (weakBmp.IsAlive)
            {
				var bmp = (Bitmap)weakBmp.Target;
				// Skips bitmaps that are already collected, disposed or recycled.
				var isBmpValid = (bmp != null) && !bmp.IsDisposed() && !bmp.IsRecycled;
				if (isBmpValid)
                {
                    bmp.Recycle();
                }
            }
        }
        _pics.Clear();
    }
}
