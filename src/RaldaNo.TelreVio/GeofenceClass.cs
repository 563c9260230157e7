/*
 * Keeps an ordered collection of geofence points on a map control, and keeps the map's display and
 * its mouse-up subscription in step with that collection. ShowGOFence registers the collection
 * with the map once and attaches the click handler. HideGOFence removes the collection and
 * detaches the handler. While AddByClick is set, a left click adds a point, shows the fence and
 * raises OnGOFencePointsChanged. Each edit changes GOFencePoints first and then calls
 * UpdateVisibleItems so the map redraws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaldaNo.TelreVio;
using RaldaNo.TelreVio.Tools;
using System.Reflection;
using RaldaNo.Logger;
using RaldaNo;
using Newtonsoft.Json;

namespace RaldaNo.TelreVio
{
	public class GeofenceClass : IDisposable
	{
		#region Private members ------------------------------------------------

		private readonly IBaseMapControl m_Map;
		/// <summary>
		/// True exactly while m_Map_OnMouseUp is attached to OnMouseUpEvent. Show, Hide and Dispose
		/// check it, so the handler is attached at most once and is only removed after it was
		/// added.
		/// </summary>
		private bool m_IsEnabled;
		readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Public properties ----------------------------------------------

		public bool InsertMode { get; set; }

		public bool AddByClick { get; set; }

		public MapGeofenceCollection GOFencePoints { get; } = new MapGeofenceCollection(nameof(GeofenceClass)) { IsSelectable = true, IsSelected = true };

		#endregion

		#region Constructor ----------------------------------------------------

		public GeofenceClass(IBaseMapControl tdMap)
		{
			// On a null or disposed map the error is logged and shown in a message box, and the
			// constructor returns without storing the map.
			if (tdMap == null || tdMap.IsDisposed)
			{
				if (m_Log.IsErrorEnabled)
				{
					m_Log.Error("TDMapControl is null or disposed.");
				}
				MessageBox.Show("TDMapControl is null or disposed.", nameof(GeofenceClass), MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			m_Map = tdMap;
		}

		#endregion

		#region IDisposable ----------------------------------------------------

		/// <summary>
		/// Only detaches the click handler. The collection stays in the map's object list.
		/// </summary>
		public void Dispose()
		{
			if (!m_IsEnabled)
				return;
			m_IsEnabled = false;
			m_Map.OnMouseUpEvent -= m_Map_OnMouseUp;
		}

		#endregion

		#region Public methods -------------------------------------------------

		public event EventHappensDelegate OnGOFencePointsChanged;

		void m_Map_OnMouseUp(object sender, MouseEventArgs e, IMapLocation location)
		{
			// Right and middle clicks, and any click while AddByClick is false, are ignored.
			if (e.Button != MouseButtons.Left || !AddByClick)
				return;
			AddNewPoint(location);
			ShowGOFence();
			NotifyGOFencePointsChanged();
		}

		public void ShowGOFence()
		{

			try
			{
				// The lookup is by collection name, so repeated calls, such as one after every
				// added point, do not add the collection twice.
				if (!m_Map.MapObjCollectionsList.ContainsKey(GOFencePoints.Name))
				{
					m_Map.MapObjCollectionsList.Add(GOFencePoints);
					m_Map.UpdateVisibleItems();
				}
			}
			finally
			{
				// This runs in finally, so the handler is attached even if registering the
				// collection throws.
				if (!m_IsEnabled)
				{
					m_IsEnabled = true;
					m_Map.OnMouseUpEvent += m_Map_OnMouseUp;
				}
			}

		}

		public void HideGOFence()
		{
			try
			{
				m_Map.MapObjCollectionsList.Remove(GOFencePoints);
				m_Map.UpdateVisibleItems();
			}
			finally
			{
				if (m_IsEnabled)
				{
					m_IsEnabled = false;
					m_Map.OnMouseUpEvent -= m_Map_OnMouseUp;
				}
			}

		}

		public void ClearGOFence()
		{
			// Raises no change event. SetNewPoints raises its own event once it has added the new
			// points.
			GOFencePoints.Clear();
			m_Map.SelectedObjects.Clear();
			m_Map.UpdateVisibleItems();
		}

		public void RemoveSelectedObjectsFromRoute()
		{
			GOFencePoints.RemoveRange(m_Map.SelectedObjects);
			m_Map.SelectedObjects.Clear();
			m_Map.UpdateVisibleItems();
			NotifyGOFencePointsChanged();
		}

		public void AddObjectToRoute(IMapObject obj)
		{
			// In InsertMode, InsertByMinDistance chooses where the object goes in the order.
			// Otherwise it is appended at the end.
			if (this.InsertMode)
			{
				GOFencePoints.InsertByMinDistance(obj);
			}
			else
			{
				GOFencePoints.Add(obj);
			}

			// The newly added object becomes the map's selection.
			m_Map.SelectObject(obj);
			m_Map.UpdateVisibleItems();
		}

		public void RemoveObjectFromRoute(IMapObject obj)
		{
			GOFencePoints.Remove(obj);
			m_Map.UpdateVisibleItems();
		}

		public void AddNewPoint(double latitude, double longitude, bool update = true)
		{
			var mapLocation = new MapLocation(latitude, longitude);

			AddNewPoint(mapLocation, update);
		}

		public void AddNewPoint(IMapLocation latLon, bool update = true)
		{
			var view = new MapGeofencePointView(latLon);

			AddObjectToRoute(view);

			// With update false, showing and notifying are skipped. SetNewPoints uses this so a
			// batch raises a single event.
			if (!update)
				return;

			ShowGOFence();

			NotifyGOFencePointsChanged();
		}

		/// <summary>
		/// Replaces every point and raises one event at the end. It does not call ShowGOFence, so
		/// this call does not register the collection with the map.
		/// </summary>
		public void SetNewPoints(IEnumerable<IMapLocation> points)
		{
			this.ClearGOFence();
			foreach(var point in points)
			{
				AddNewPoint(point, false);
			}
			this.NotifyGOFencePointsChanged();
		}

		public void MoveSelectedObjectsUp()
		{
			// Objects move one step each, in the order the selection enumerates them.
			foreach (IMapObject obj in m_Map.SelectedObjects)
			{
				GOFencePoints.MoveUp(obj);
			}
			m_Map.UpdateVisibleItems();
		}

		public void MoveSelectedObjectsDown()
		{
			foreach (IMapObject obj in m_Map.SelectedObjects)
			{
				GOFencePoints.MoveDown(obj);
			}
			m_Map.UpdateVisibleItems();
		}

		public void MoveObjectUp(IMapObject obj)
		{
			// The map redraws only when MoveUp reports that the object moved.
			if (GOFencePoints.MoveUp(obj))
			{
				m_Map.UpdateVisibleItems();
			}
		}

		public void MoveObjectDown(IMapObject obj)
		{
			if (GOFencePoints.MoveDown(obj))
			{
				m_Map.UpdateVisibleItems();
			}
		}

		public void NotifyGOFencePointsChanged()
		{
			OnGOFencePointsChanged?.Invoke();
		}

		/// <summary>
		/// Sums straight-line kilometre distances between consecutive points, without closing the
		/// loop from the last point back to the first. For points A, B and C the result is d(A,B) +
		/// d(B,C). Fewer than two points gives 0, and a null entry drops both segments that touch
		/// it.
		/// </summary>
		public double GetStrightDistance()
		{
			double distance = 0;

			for (int i = 1; i < GOFencePoints.Count; i++)
			{
				var p1 = GOFencePoints[i - 1];
				var p2 = GOFencePoints[i];
				if (p1 != null && p2 != null)
				{
					distance += MapTools.GetDirectDistance(p1, p2, MapDistanceUnitsEnum.Kilometers);
				}
			}

			return distance;
		}

		#endregion
	}
}
