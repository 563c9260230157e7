/*
 * Label appearance settings. The default is top-centre position, centred text, black text on an
 * empty back colour, a light yellow fill, an 8-point Arial font and a black border. Clone builds a
 * new style that shares the same Brush, Font and Pen objects rather than copies, so disposing or
 * changing one of these through a clone affects the original as well.
 */
using System;
using RaldaNo;
using System.Drawing;
using System.Drawing.Design;

namespace RaldaNo.TelreVio
{
	public class MapLabelStyle : IMapLabelStyle, ICloneable
	{
		MapLabelPositionEnum m_Position;
		public virtual MapLabelPositionEnum Position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		System.Drawing.StringAlignment m_Alignment;
		public virtual StringAlignment Alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; }
		}

		Color m_ForeColor;
		public virtual Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; }
		}

		Color m_BackColor;
		public virtual Color BackColor
		{
			get { return m_BackColor; }
			set { m_BackColor = value; }
		}

		Brush m_BackBrush;
		public virtual Brush BackBrush
		{
			get { return m_BackBrush; }
			set { m_BackBrush = value; }
		}

		Font m_Font;
		public virtual Font  Font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		Pen m_BorderPen;
		public virtual Pen BorderPen
		{
			get { return m_BorderPen; }
			set { m_BorderPen = value; }
		}

		/// <summary>
		/// Each default construction creates a new Font. The brush and pen are the shared system
		/// objects from Brushes and Pens.
		/// </summary>
		public MapLabelStyle()
			: this(MapLabelPositionEnum.TopCenter, StringAlignment.Center, Color.Black, Color.Empty, Brushes.LightYellow, new Font("Arial", 8.0f), Pens.Black)
		{
		}
		public MapLabelStyle(MapLabelPositionEnum position)
			: this(position, StringAlignment.Center, Color.Black, Color.Empty, Brushes.LightYellow, new Font("Arial", 8.0f), Pens.Black)
		{
		}

		public MapLabelStyle(MapLabelPositionEnum position, StringAlignment alignment, Color foreColor, Color backColor,
			Brush backBrush, Font font, Pen borderPen)
		{
			m_Position = position;
			m_Alignment = alignment;
			m_ForeColor = foreColor;
			m_BackColor = backColor;
			m_BackBrush = backBrush;
			m_Font = font;
			m_BorderPen = borderPen;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new MapLabelStyle(Position, Alignment, ForeColor, BackColor, BackBrush, Font, BorderPen);
		}

		#endregion
	}
}
