/*
 * Describes the layout of an address-edit control, reads it from JSON and supplies two built-in
 * defaults. ReadLayout returns null for null or empty text, and also logs and returns null when
 * deserialization fails. Each default layout is built on first request under the shared lock and
 * then cached, so every later call returns the same instance. A caller that changes that instance
 * changes it for all callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using RaldaNo.Logger;
using System.Reflection;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Rows maps a row index to that row's height. Each item's Row picks one of those keys, and in
	/// both defaults the keys are 0 to 2.
	/// </summary>
	[DataContract]
	public class MapAddressEditControlLayout
	{
		[DataMember(Order = 1)]
		public Dictionary<int, MapElementSize> Rows
		{
			get;
			set;
		}

		[DataMember(Order = 2)]
		public List<MapElement> Items
		{
			get;
			set;
		}

		[DataMember(Order = 3)]
		public bool ShowLocation
		{
			get;
			set;
		}
	}

	public static class MapControlLayoutHelper
	{
		/// <summary>
		/// One lock guards the building of both default layouts.
		/// </summary>
		public static readonly object m_LayoutLocker = new object();
		static readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType);

		public static MapAddressEditControlLayout ReadLayout(string jsonLayout)
		{
			try
			{
				return String.IsNullOrEmpty(jsonLayout) ? null : JsonConvert.DeserializeObject<MapAddressEditControlLayout>(jsonLayout);
			}
			catch (Exception ex)
			{
				m_Log.Error(nameof(ReadLayout), ex);
				return null;
			}
		}

		static MapAddressEditControlLayout m_DefaultSearchAddressLayout;
		static MapAddressEditControlLayout m_DefaultResolvedAddressLayout;
		static int DefaultRowHeight { get; set; }

		public static MapAddressEditControlLayout DefaultSearchAddressLayout()
		{
			// The first check skips the lock once the layout exists. The second check, inside the
			// lock, stops two threads that both saw null from building it twice.
			if (m_DefaultSearchAddressLayout != null)
				return m_DefaultSearchAddressLayout;
			lock (m_LayoutLocker)
			{
				if (m_DefaultSearchAddressLayout != null)
					return m_DefaultSearchAddressLayout;

				// Row 0 is 26*2 = 52 high and rows 1 and 2 are 26 each. AddressLine fills row 0 at
				// 100%. Suburb (70%) and State (30%) share row 1, and State offers a fixed list of
				// values. Postcode sits on row 2 with a non-percentage width of 50.
				DefaultRowHeight = 26;
				m_DefaultSearchAddressLayout = new MapAddressEditControlLayout
				{
					Rows = new Dictionary<int, MapElementSize>
					{
						{ 0, new MapElementSize(DefaultRowHeight*2, false) },
						{ 1, new MapElementSize(DefaultRowHeight, false) },
						{ 2, new MapElementSize(DefaultRowHeight, false) }
					},
					Items = new List<MapElement>
					{
						new MapElement("AddressLine", "", new MapElementSize(100, true)),
						new MapElement("Suburb", "Suburb", new MapElementSize(70, true), 1),
						new MapElement("State", "State", new MapElementSize(30, true), 1, false, false, false, new List<string> {"NSW", "VIC", "ACT", "TAS"}),
						new MapElement("Postcode", "PostCode", new MapElementSize(50, false), 2),
					}
				};
				return m_DefaultSearchAddressLayout;
			}
		}

		public static MapAddressEditControlLayout DefaultResolvedAddressLayout()
		{
			if (m_DefaultResolvedAddressLayout != null)
				return m_DefaultResolvedAddressLayout;
			lock (m_LayoutLocker)
			{
				if (m_DefaultResolvedAddressLayout != null)
					return m_DefaultResolvedAddressLayout;

				// All three rows are 26 high and ShowLocation is on. The sixth constructor
				// argument marks Suburb, State and Postcode as mandatory, while the three street
				// fields share row 0.
				DefaultRowHeight = 26;
				m_DefaultResolvedAddressLayout = new MapAddressEditControlLayout
				{
					ShowLocation = true,
					Rows = new Dictionary<int, MapElementSize>
					{
						{ 0, new MapElementSize(DefaultRowHeight, false) },
						{ 1, new MapElementSize(DefaultRowHeight, false) },
						{ 2, new MapElementSize(DefaultRowHeight, false) }
					},
					Items = new List<MapElement>
					{
						new MapElement("StreetNumber", "Street Num", new MapElementSize(50, false)),
						new MapElement("StreetName", "Street Name", new MapElementSize(80, true)),
						new MapElement("StreetType", "Street Type", new MapElementSize(50, false)),
						new MapElement("Suburb", "Suburb", new MapElementSize(70, true), 1, false, true),
						new MapElement("State", "State", new MapElementSize(30, true), 1, false, true),
						new MapElement("Postcode", "PostCode", new MapElementSize(50, false), 2, false, true),
					}
				};
				return m_DefaultResolvedAddressLayout;
			}
		}
	}
}
