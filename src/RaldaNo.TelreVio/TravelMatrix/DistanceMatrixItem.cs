using System;
using RaldaNo.TelreVio;

namespace RaldaNo.TravelMatrix
{
	public class DistanceMatrixItem : IMapLocation, IComparable
	{
		public long Id { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
		public int I { get; set; }
		public int J { get; set; }
		public long[] ResourceList { get; set; }

		public double Longitude { get; set; }
		public double Latitude { get; set; }
		public bool IsLocationEmpty
		{
			// True when either coordinate is NaN, or when both are exactly 0.0.
			get { return double.IsNaN(this.Latitude) || double.IsNaN(this.Longitude) || (object.Equals(this.Latitude, 0.0) && object.Equals(this.Longitude, 0.0)); }
		}

		public long Idx { get; set; }

		public bool JobFlag { get; set; }
		#region IComparable ----------------------------------------------------

		/// <summary>
		/// Orders by I, then by J. For example, (1,5) against (2,0) gives -1, (2,3) against (2,1)
		/// gives 1, and equal pairs give 0. Any argument that is not a DistanceMatrixItem makes the
		/// cast throw.
		/// </summary>
		public int CompareTo(object obj)
		{
			var result = -1;

			if (this.I > ((DistanceMatrixItem)obj).I)
				result = 1;
			else if (this.I == ((DistanceMatrixItem)obj).I && this.J > ((DistanceMatrixItem)obj).J)
				result = 1;
			else if (this.I == ((DistanceMatrixItem)obj).I && this.J == ((DistanceMatrixItem)obj).J)
				result = 0;

			return result;
		}
		#endregion 
	}

	public class HereResponse
	{

		public MetaInfo MetaInfo { get; set; }
		public System.Collections.Generic.List<MatrixEntry> MatrixEntry { get; set; }
	}
	public class Summary
	{
		public int Distance { get; set; }
		public int CostFactor { get; set; }
		public int TravelTime { get; set; }
	}
	public class MatrixEntry : IComparable
	{
		public int StartIndex { get; set; }
		public int DestinationIndex { get; set; }
		public Summary Summary { get; set; }
		/// <summary>
		/// These three shortcuts read Summary, so each one throws if Summary is null.
		/// </summary>
		public int Distance
		{
			get { return this.Summary.Distance; }
		}
		public int TravelTime
		{
			get { return this.Summary.TravelTime; }
		}
		public int CostFactor
		{
			get { return this.Summary.CostFactor; }
		}

		#region IComparable ----------------------------------------------------

		/// <summary>
		/// Compares by DestinationIndex only. Entries that have the same destination but different
		/// starts compare as equal, at 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			var result = -1;

			if (this.DestinationIndex > ((MatrixEntry)obj).DestinationIndex)
				result = 1;
			else if (this.DestinationIndex == ((MatrixEntry)obj).DestinationIndex)
				result = 0;

			return result;
		}
		#endregion 
	}
	
	public class AdditionalData
	{
		public string value { get; set; }
		public string key { get; set; }
	}
	public class MetaInfo
	{
		public System.DateTime Timestamp { get; set; }
		public System.Collections.Generic.List<AdditionalData> AdditionalData { get; set; }
	}
}
