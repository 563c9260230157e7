/*
 * Declares a disposable map image tied to a map area, with hold and release calls.
 */
using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public interface IMapPicture : IDisposable
    {
        MapArea LocationRect { get; set; }

        Bitmap Image { get; }

        bool IsDisposed { get; }

        void Hold();

        void Release();

    }
}
