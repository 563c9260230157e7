/*
 * A hash collection of sign-post objects at medium-high priority; it draws each object with its
 * own style and also sets a collection style when it is built.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RaldaNo.TelreVio
{
    /// <summary>A collection of MapSignPost objects</summary>
    [DebuggerDisplay("MapSignPostCollection - {Count} items")]
    public class MapSignPostCollection : MapHashCollection
    {
        #region .ctor...

        /// <summary>Конструктор по умолчанию [MapSignPost items]</summary>
        public MapSignPostCollection()
            : base("MapSignPostCollection", MapPriorityEnum.MidHigh)
        {
            Init();
        }

        private void Init()
        {
            UsePersonalizedStyle = true;
            // The style factory gives a brown link pen 2 wide whose end cap is an arrow 4 wide and
            // 14 high.
            SetStyle(() => new MapObjectStyle { LinkPen = new Pen(Color.Brown, 2) { CustomEndCap = new AdjustableArrowCap(4, 14) } });
        }
        #endregion //.ctor...
    }
}
