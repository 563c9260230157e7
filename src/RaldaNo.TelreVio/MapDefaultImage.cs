using RaldaNo;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Each closed type MapDefaultResources&lt;T&gt; keeps its own copy of these static properties.
	/// </summary>
	public static class MapDefaultResources<T> where T : IMapObject
	{
		public static Bitmap DefaultImage { get; private set; }

		static Bitmap m_DefaultSelectedImage;
		public static Bitmap DefaultSelectedImage
		{
			// Falls back to DefaultImage when no selected image has been set.
			get => m_DefaultSelectedImage ?? DefaultImage;
		}

		public static IMapObjectStyle DefaultStyle { get; private set; }

		static IMapObjectStyle m_DefaultSelectedStyle;
		public static IMapObjectStyle DefaultSelectedStyle
		{
			get => m_DefaultSelectedStyle ?? DefaultStyle;
		}

		public static void SetDefaultImage(Func<Bitmap> createIfMissed, bool userResource = true, bool replace = false, bool createDefaultSelectedImage = false)
		{
			// The key is the full name of T, then ":UserDefaultBitmap" or ":DefaultBitmap". For a
			// type A.B this gives "A.B:UserDefaultBitmap".
			DefaultImage = MapDisposableResourceStorage.Instance.GetMapImage(typeof(T).FullName + ":" + (userResource ? "User" : "") + "DefaultBitmap", createIfMissed, replace);
			if (createDefaultSelectedImage)
			{
				// The lambda reads DefaultImage after it is assigned above, so the selected bitmap
				// is derived from the image just stored.
				SetDefaultSelectedImage(() => BitmapTools.CreateSelectedBitmap(DefaultImage), userResource, replace);
			}
		}

		public static void SetDefaultSelectedImage(Func<Bitmap> createIfMissed, bool userResource = true, bool replace = false)
		{
			m_DefaultSelectedImage = MapDisposableResourceStorage.Instance.GetMapImage(typeof(T).FullName + ":" + (userResource ? "User" : "") + "DefaultSelectedBitmap", createIfMissed, replace);
		}

		public static void SetDefaultStyle(Func<IMapObjectStyle> createIfMissed, bool userResource = true, bool replace = false)
		{
			DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(typeof(T).FullName + ":" + (userResource ? "User" : "") + "DefaultStyle", createIfMissed, replace);
		}

		public static void SetDefaultSelectedStyle(Func<IMapObjectStyle> createIfMissed, bool userResource = true, bool replace = false)
		{
			m_DefaultSelectedStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle(typeof(T).FullName + ":" + (userResource ? "User" : "") + "DefaultSelectedStyle", createIfMissed, replace);
		}

		public static Bitmap GetDefaultImage()
		{
			foreach (var type in EnumerateTypes())
			{
				// For each type, the user resource wins over the plain one, and types nearest to T
				// are tried first.
				var bmp = MapDisposableResourceStorage.Instance.GetMapImage(type.FullName + ":UserDefaultBitmap", null) ?? MapDisposableResourceStorage.Instance.GetMapImage(type.FullName + ":DefaultBitmap", null);
				if (bmp != null)
				{
					return bmp;
				}
			}
			return null;
		}

		public static Bitmap GetDefaultSelectedImage()
		{
			foreach (var type in EnumerateTypes())
			{
				var bmp = MapDisposableResourceStorage.Instance.GetMapImage(type.FullName + ":UserDefaultSelectedBitmap", null) ?? MapDisposableResourceStorage.Instance.GetMapImage(type.FullName + ":DefaultSelectedBitmap", null);
				if (bmp != null)
				{
					return bmp;
				}
			}
			return null;
		}

		public static IMapObjectStyle GetDefaultStyle()
		{
			foreach (var type in EnumerateTypes())
			{
				var style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(type.FullName + ":UserDefaultStyle", null) ?? MapDisposableResourceStorage.Instance.GetMapObjectStyle(type.FullName + ":DefaultStyle", null);
				if (style != null)
				{
					return style;
				}
			}
			return null;
		}

		public static IMapObjectStyle GetDefaultSelectedStyle()
		{
			foreach (var type in EnumerateTypes())
			{
				var style = MapDisposableResourceStorage.Instance.GetMapObjectStyle(type.FullName + ":UserDefaultSelectedStyle", null) ?? MapDisposableResourceStorage.Instance.GetMapObjectStyle(type.FullName + ":DefaultSelectedStyle", null);
				if (style != null)
				{
					return style; 
				}
			}
			return null;
		}

		/// <summary>
		/// Yields T, then each base type that still implements IMapObject, stopping at the first
		/// that does not. For C : B : A with A implementing it, the order is C, B, A.
		/// </summary>
		public static IEnumerable<Type> EnumerateTypes()
		{
			var currentType = typeof(T);
			yield return currentType;
			while (currentType.BaseType != null && typeof(IMapObject).IsAssignableFrom(currentType.BaseType))
			{
				currentType = currentType.BaseType;
				yield return currentType;
			}
		}

		public static void UseDefaultImage()
		{
			DefaultImage = GetDefaultImage();
			// A null result here makes DefaultSelectedImage fall back to DefaultImage.
			m_DefaultSelectedImage = GetDefaultSelectedImage();
		}

		public static void UseDefaultStyle()
		{
			DefaultStyle = GetDefaultStyle();
			m_DefaultSelectedStyle = GetDefaultSelectedStyle();
		}
	}
}
