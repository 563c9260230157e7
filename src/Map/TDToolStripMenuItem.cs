/*
 * Menu item bound to one map object. Its text is the object's ToString with newlines replaced by
 * spaces, set once at construction, and its image is read from the object on each access, ignoring
 * assignments. A click calls the supplied handler with the item as sender instead of the base
 * handling, which runs only when no handler was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaldaNo.TelreVio
{
    public class TDToolStripMenuItem : ToolStripMenuItem
    {
        private readonly EventHandler m_OnClick;
        public IMapObject MapObject { get; private set; }

        public override Image Image
        {
            get
            {
                return MapObject?.Image;
            }
            set
            {
            }
        }

        public TDToolStripMenuItem(IMapObject mapObject, EventHandler onClick)
        {
            MapObject = mapObject;
            m_OnClick = onClick;
            Init();
        }

        private void Init()
        {
            Text = MapObject == null ? string.Empty : MapObject.ToString().Replace('\n', ' ');
        }

        protected override void OnClick(EventArgs e)
        {
            if (m_OnClick == null)
            {
                base.OnClick(e);
                return;
            }
            m_OnClick(this, e);
        }
    }
}
