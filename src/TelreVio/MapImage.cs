/*
 * A bitmap paired with the map area it covers. While Hold is in effect, Dispose does nothing and
 * is not deferred, so it has to be called again after Release. Otherwise Dispose frees the bitmap
 * only once, swallows any error it raises, and marks the image disposed in every case.
 */
using System;
using System.Drawing;

namespace RaldaNo.TelreVio
{
	public class MapImage : IMapPicture, IDisposable
	{
		public MapArea LocationRect { get; set; }
		public Bitmap Image { get; set; }
		
		public bool IsDisposed { get; private set; }

		bool m_InUse;

		public void Dispose()
		{
			if (IsDisposed || m_InUse)
				return;

			try
			{
				this.Image?.Dispose();
				this.Image = null;

			}
			catch
			{
			}
			finally
			{
				IsDisposed = true;
			}
		}

		public void Hold()
		{
			m_InUse = true;
		}

		public void Release()
		{
			m_InUse = false;
		}

	}
}
