/*
 * Keeps one shared cache of drawing resources: map object styles, label styles, fonts, brushes and
 * bitmaps, each in its own dictionary keyed by a string name, so every caller asking for a name
 * gets the same object. The Instance getter builds the cache lazily behind a static lock. Add
 * stores an object under a name and disposes any different object it displaces. The Get methods
 * return the stored object, or run a factory, store its result and return it; their replace flag
 * forces the factory and routes the result through Add. KillInstance disposes everything and drops
 * the cache, so the next Instance read starts empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RaldaNo;

namespace RaldaNo.TelreVio
{
    public class MapDisposableResourceStorage : IDisposable
    {
        /// <summary>
        /// Null until the first Instance read, and set back to null by KillInstance.
        /// </summary>
        private static MapDisposableResourceStorage m_Instance = null;

        public static MapDisposableResourceStorage Instance
        {
            get
            {
                // The outer check skips the lock once the cache exists; the inner check stops a
                // thread that waited on the lock from building a second one.
                if (m_Instance == null)
                {
                    lock (m_Locker)
                    {
                        if (m_Instance == null)
                        {
                            m_Instance = new MapDisposableResourceStorage();
                        }
                    }
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Taken only while the instance is being created; the dictionaries below are used without
        /// it.
        /// </summary>
        private static readonly object m_Locker = new object();
        /// <summary>
        /// Each dictionary owns the objects stored in it, since both Dispose and a replacing Add
        /// dispose them; a null name makes the Dictionary calls throw ArgumentNullException.
        /// </summary>
        private readonly Dictionary<string,IMapObjectStyle>  m_MapObjectStyles = new Dictionary<string, IMapObjectStyle>();
        private readonly Dictionary<string,IMapLabelStyle>   m_MapLabelStyles  = new Dictionary<string, IMapLabelStyle>();
        private readonly Dictionary<string,Font>   m_MapFonts              = new Dictionary<string, Font>();
        private readonly Dictionary<string,Brush>  m_MapBrushes            = new Dictionary<string, Brush>();
        private readonly Dictionary<string,Bitmap> m_MapImages             = new Dictionary<string, Bitmap>();
        
        /// <summary>
        /// Private, so Instance is the only way to obtain the cache.
        /// </summary>
        private MapDisposableResourceStorage()
        {
        }

        /// <summary>
        /// The values are collected into a DisposableList that the using block disposes at its end,
        /// after all five maps are already cleared. Instance still points to this now-empty cache
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            using (var d = new DisposableList())
            {
                d.AddRange(m_MapObjectStyles.Values);
                d.AddRange(m_MapLabelStyles.Values);
                d.AddRange(m_MapFonts.Values);
                d.AddRange(m_MapBrushes.Values);
                d.AddRange(m_MapImages.Values);
                m_MapObjectStyles.Clear();
                m_MapLabelStyles.Clear();
                m_MapFonts.Clear();
                m_MapBrushes.Clear();
                m_MapImages.Clear();
            }
        }

        /// <summary>
        /// After this the next Instance read creates a fresh, empty cache, and objects handed out
        /// earlier have been passed to Dispose.
        /// </summary>
        public static void KillInstance()
        {
            if (m_Instance != null)
            {
                m_Instance.Dispose();
                m_Instance = null;
            }
        }

        /// <summary>
        /// A null style throws. A new name is simply stored. A name held by a different object
        /// first disposes the old one, but only if it implements IDisposable, and then stores the
        /// new one. Re-adding the object already stored does nothing.
        /// </summary>
        public void Add(string name, IMapObjectStyle style)
        {
            if (style == null)
            {
                throw new ArgumentNullException("style", "Style must not be null");
            }

            if (m_MapObjectStyles.ContainsKey(name))
            {
                var currStyle = m_MapObjectStyles[name];

                // Without the reference check, adding the stored style again would dispose it and
                // then keep the disposed object.
                if (!ReferenceEquals(currStyle, style))
                {
                    (currStyle as IDisposable)?.Dispose();
                    m_MapObjectStyles[name] = style;
                }
            }
            else
            {
                m_MapObjectStyles[name] = style;
            }
        }

        /// <summary>
        /// Same rules as the object-style overload, applied to label styles.
        /// </summary>
        public void Add(string name, IMapLabelStyle style)
        {
            if (style == null)
            {
                throw new ArgumentNullException("style", "Style must not be null");
            }

            if (m_MapLabelStyles.ContainsKey(name))
            {
                var currStyle = m_MapLabelStyles[name];

                if (!ReferenceEquals(currStyle, style))
                {
                    (currStyle as IDisposable)?.Dispose();
                    m_MapLabelStyles[name] = style;
                }
            }
            else
            {
                m_MapLabelStyles[name] = style;
            }
        }

        public void Add(string name, Font font)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font", "Font must not be null");
            }

            if (m_MapFonts.ContainsKey(name))
            {
                var currFont = m_MapFonts[name];

                if (!ReferenceEquals(currFont, font))
                {
                    // Font, Brush and Bitmap are always disposable, so the displaced value is
                    // disposed directly.
                    currFont.Dispose();
                    m_MapFonts[name] = font;
                }
            }
            else
            {
                m_MapFonts[name] = font;
            }
        }

        public void Add(string name, Brush brush)
        {
            if (brush == null)
            {
                throw new ArgumentNullException("brush", "Brush must not be null");
            }

            if (m_MapBrushes.ContainsKey(name))
            {
                var currBrush = m_MapBrushes[name];

                if (!ReferenceEquals(currBrush, brush))
                {
                    currBrush.Dispose();
                    m_MapBrushes[name] = brush;
                }
            }
            else
            {
                m_MapBrushes[name] = brush;
            }
        }

        public void Add(string name, Bitmap image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image", "Image must not be null");
            }

            if (m_MapImages.ContainsKey(name))
            {
                var currImage = m_MapImages[name];

                if (!ReferenceEquals(currImage, image))
                {
                    currImage.Dispose();
                    m_MapImages[name] = image;
                }
            }
            else
            {
                m_MapImages[name] = image;
            }
        }

        /// <summary>
        /// Three paths. With replace and a factory, the factory always runs and Add stores the
        /// result, disposing a different old style and throwing if the result is null. Otherwise a
        /// stored style wins. Failing that, the factory runs, and a null result is returned without
        /// being stored. Replace without a factory acts as a plain lookup, e.g.
        /// GetMapObjectStyle("x", null, true) returns the stored "x" or null.
        /// </summary>
        public IMapObjectStyle GetMapObjectStyle(string name, Func<IMapObjectStyle> createIfMissed = null, Boolean replace = false)
        {
            if (replace && createIfMissed != null)
            {
                var objectStyle = createIfMissed();
                Add(name, objectStyle);
                return objectStyle;
            }

            if (m_MapObjectStyles.ContainsKey(name))
            {
                return m_MapObjectStyles[name];
            }

            if (createIfMissed == null)
            {
                return null;
            }

            var style = createIfMissed();

            if (style == null)
            {
                return null;
            }

            // The name is known to be absent here, so direct assignment cannot displace anything.
            m_MapObjectStyles[name] = style;
            return style;
        }

        /// <summary>
        /// Same three paths as GetMapObjectStyle, for label styles.
        /// </summary>
        public IMapLabelStyle GetMapLabelStyle(string name, Func<IMapLabelStyle> createIfMissed = null, Boolean replace = false)
        {
            if (replace && createIfMissed != null)
            {
                var labelStyle = createIfMissed();
                Add(name, labelStyle);
                return labelStyle;
            }

            if (m_MapLabelStyles.ContainsKey(name))
            {
                return m_MapLabelStyles[name];
            }

            if (createIfMissed == null)
            {
                return null;
            }

            var style = createIfMissed();

            if (style == null)
            {
                return null;
            }

            m_MapLabelStyles[name] = style;
            return style;
        }

        /// <summary>
        /// Same three paths as GetMapObjectStyle, for fonts.
        /// </summary>
        public Font GetMapFont(string name, Func<Font> createIfMissed = null, Boolean replace = false)
        {
            if (replace && createIfMissed != null)
            {
                var font = createIfMissed();
                Add(name, font);
                return font;
            }

            if (m_MapFonts.ContainsKey(name))
            {
                return m_MapFonts[name];
            }

            if (createIfMissed == null)
            {
                return null;
            }

            var mapFont = createIfMissed();

            if (mapFont == null)
            {
                return null;
            }

            m_MapFonts[name] = mapFont;
            return mapFont;
        }

        /// <summary>
        /// Same three paths as GetMapObjectStyle, for brushes.
        /// </summary>
        public Brush GetMapBrush(string name, Func<Brush> createIfMissed = null, Boolean replace = false)
        {
            if (replace && createIfMissed != null)
            {
                var brush = createIfMissed();
                Add(name, brush);
                return brush;
            }

            if (m_MapBrushes.ContainsKey(name))
            {
                return m_MapBrushes[name];
            }

            if (createIfMissed == null)
            {
                return null;
            }

            var mapBrush = createIfMissed();

            if (mapBrush == null)
            {
                return null;
            }

            m_MapBrushes[name] = mapBrush;
            return mapBrush;
        }

        /// <summary>
        /// Same three paths as GetMapObjectStyle, for bitmaps.
        /// </summary>
        public Bitmap GetMapImage(string name, Func<Bitmap> createIfMissed = null, Boolean replace = false)
        {
            if (replace && createIfMissed != null)
            {
                var bitmap = createIfMissed();
                Add(name, bitmap);
                return bitmap;
            }

            if (m_MapImages.ContainsKey(name))
            {
                return m_MapImages[name];
            }

            if (createIfMissed == null)
            {
                return null;
            }

            var image = createIfMissed();

            if (image == null)
            {
                return null;
            }

            m_MapImages[name] = image;
            return image;
        }
    }
}
