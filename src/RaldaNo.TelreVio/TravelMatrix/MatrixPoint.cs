/*
 * A map location given by tile X and Y at a Zoom level. Latitude and Longitude are worked out
 * lazily as the centre of the tile, cached in nullable fields, and cleared whenever X or Y is set.
 * Their setters discard the value, so the position only ever comes from the tile coordinates.
 */
using System;
using System.Runtime.Serialization;
using RaldaNo.TelreVio;
using RaldaNo.TelreVio.Tools;
using RaldaNo;

namespace RaldaNo.TravelMatrix
{
	[DataContract]
	public class MatrixPoint : IMapLocation
	{
		private int m_X;

		[DataMember(Order = 1)]
		public int X
		{
			get
			{
				return m_X;
			}
			set
			{
				m_X = value;
				// Clearing the cache makes the next coordinate read recompute it from the new
				// tile.
				m_Latitude = m_Longitude = null;
			}
		}

		private int m_Y;

		[DataMember(Order = 2)]
		public int Y
		{
			get
			{
				return m_Y;
			}
			set
			{
				m_Y = value;
				m_Latitude = m_Longitude = null;
			}
		}

		[DataMember(Order = 3)]
		public int Zoom { get; set; }

		private double? m_Latitude;
		public double Latitude
		{
			get
			{
				if (!m_Latitude.HasValue)
				{
					UpdateLatLon();
				}
				return m_Latitude ?? 0;
			}
			set
			{
			}
		}

		private double? m_Longitude;
		public double Longitude
		{
			get
			{
				if (!m_Longitude.HasValue)
				{
					UpdateLatLon();
				}
				return m_Longitude ?? 0;
			}
			set
			{
			}
		}

		public bool IsLocationEmpty
		{
			get { return double.IsNaN(this.Latitude) || double.IsNaN(this.Longitude) || (object.Equals(this.Latitude, 0.0) && object.Equals(this.Longitude, 0.0)); }
		}

		public bool AllowToMove { get; set; }

		public MatrixPoint()
		{
		}

		public MatrixPoint(int x, int y)
		{
			X = x;
			Y = y;
		}


		public MatrixPoint(int x, int y, int zoom)
			: this(x, y)
		{
			Zoom = zoom;
		}

		/// <summary>
		/// The Latitude and Longitude assignments here have no effect. The point is stored as the
		/// tile that contains lat/lon, so reading Latitude back gives that tile's centre, not the
		/// value passed in. Note that WorldToTilePos returns Y before X.
		/// </summary>
		public MatrixPoint(double lat, double lon, int zoom)
		{
			Latitude = lat;
			Longitude = lon;
			Zoom = zoom;
			int tileY, tileX;
			MapTools.WorldToTilePos(lat, lon, zoom, out tileY, out tileX);
			this.X = tileX;
			this.Y = tileY;
		}

		public IMapLocation Duplicate()
		{
			// Copies X, Y and Zoom only, so AllowToMove goes back to false in the copy.
			return new MatrixPoint(X, Y, Zoom);
		}

		public double GetDistance(double latitude, double longitude)
		{
			return MapTools.GetDirectDistance(Latitude, Longitude, latitude, longitude, MapDistanceUnitsEnum.Kilometers);
		}

		void UpdateLatLon()
		{
			double lat, lon;
			// Takes the midpoint between the corner of tile (X,Y) and the corner of tile
			// (X+1,Y+1). For example, corner longitudes of -10 and -9.5 give -9.75. Y is passed
			// before X.
			MapTools.TileToWorldPos(Y, X, Zoom, out lat, out lon);
			double lat2, lon2;
			MapTools.TileToWorldPos(Y + 1, X + 1, Zoom, out lat2, out lon2);
			m_Longitude = lon + (lon2 - lon) / 2;
			m_Latitude = lat + (lat2 - lat) / 2;
		}
	}
}
