/*
 * Holds the label styles for an object's super header, header, footer and tooltip, plus the pen
 * used to draw links, each as a virtual property over a private field.
 */
using System.Drawing;

namespace RaldaNo.TelreVio
{
    public class MapObjectStyle : IMapObjectStyle
    {
        public virtual IMapLabelStyle SuperHeaderStyle
        {
            get{return m_SuperHeaderStyle;}
            set { m_SuperHeaderStyle = value; }
        }

        public virtual IMapLabelStyle HeaderStyle
        {
            get{return m_HeaderStyle;}
            set { m_HeaderStyle = value; }
        }

        public virtual IMapLabelStyle FooterStyle
        {
            get{return m_FooterStyle;}
            set { m_FooterStyle = value; }
        }

        public virtual IMapLabelStyle ToolTipStyle
        {
            get{return m_ToolTipStyle;}
            set { m_ToolTipStyle = value; }
        }

        public virtual Pen LinkPen
        {
            get{return m_LinkPen;}
            set { m_LinkPen = value; }
        }

        private IMapLabelStyle m_SuperHeaderStyle;
        private IMapLabelStyle m_HeaderStyle;
        private IMapLabelStyle m_FooterStyle;
        private IMapLabelStyle m_ToolTipStyle;
        private Pen            m_LinkPen;

        /// <summary>
        /// Label styles start null, so readers must handle a missing style. LinkPen starts as the
        /// shared stock Pens.Black, which this style does not own.
        /// </summary>
        public MapObjectStyle()
        {
            m_SuperHeaderStyle = null;
            m_HeaderStyle      = null;
            m_FooterStyle      = null;
            m_ToolTipStyle     = null;
            m_LinkPen          = Pens.Black;
        }
    }
}
