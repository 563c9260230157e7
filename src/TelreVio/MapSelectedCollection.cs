using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    /// <summary>Список выделенных объектов</summary>
    /// <remarks>
    /// <see cref="IMapCollection.Style"/>
    /// <see cref="IMapCollection.DrawLinks"/>
    /// <see cref="IMapCollection.Priority"/>
    /// <see cref="IIsVisible.IsVisible"/>
    /// <see cref="IMapCollection.UsePersonalizedStyle"/>
    /// </remarks>
    [DebuggerDisplay("MapSelectedCollection - {Count} items")]
    public class MapSelectedCollection : MapHashCollection
    {
        private IMapObjectStyle m_Style;
        /// <summary>Style for all MapObjects of the current collection</summary>
        public override IMapObjectStyle Style { get { return m_Style ?? base.Style; } }

        /// <summary>
        /// While this is true, NotifyCollectionChanged raises nothing. It is a flag, not a counter:
        /// one EndUpdate ends every BeginUpdate.
        /// </summary>
        private bool m_IsRaiseEventsDisabled;

        /// <summary>Method-delegate event: notification about collection change</summary>
        public event RaldaNo.EventHappensDelegate OnCollectionChanged;

        #region .ctor...
        /// <summary>Конструктор</summary>
        public MapSelectedCollection()
            : base("SelectedObjects", MapPriorityEnum.MidHigh)
        {
            UsePersonalizedStyle = true;
        }

        /// <summary>Конструктор. Делает копию данной коллекции</summary>
        /// <param name="coll"></param>
        public MapSelectedCollection(IMapCollection coll)
            : this()
        {
            // Items go through Add, so only selectable objects are copied. The shared source
            // objects get IsSelected set to true.
            Init(coll);
            Initialize(coll.Items);
        }

        private void Init(IMapCollection coll)
        {
            if (!string.IsNullOrEmpty(coll.Name))
                Name = coll.Name;

            DrawLinks = coll.DrawLinks;
            Priority = coll.Priority;
            // This takes the source's effective style, which then overrides base.Style.
            m_Style = coll.Style;
        }
        #endregion //.ctor...

        #region Map-objects collection...
        /// <summary>Initialize</summary>
        /// <param name="list">Новый список</param>
        /// <param name="raiseEvent">Raise event OnCollectionChange</param>
        public void Initialize(IList<IMapObject> list, bool raiseEvent = true)
        {
            try
            {
                // BeginUpdate sits inside the try so EndUpdate always runs. The Clear and Adds
                // below raise no events of their own, only one at the end.
                BeginUpdate();
                lock (m_SafeUpdate)
                {
                    Clear();
                    foreach (var mapObject in list)
                        Add(mapObject);
                }
            }
            finally
            {
                EndUpdate(raiseEvent);
            }
        }
        /// <summary>Удалить все объекты из коллекции</summary>
        public override void Clear()
        {
            // Clear() always notifies. Use Clear(false) inside a batch that raises its own event.
            Clear(true);
        }

        /// <summary>Удалить все объекты из коллекции</summary>
        public void Clear(bool raiseEvents)
        {
            // An empty collection returns early and raises no event, even when raiseEvents is
            // true.
            if (Count == 0)
                return;

            lock (m_SafeUpdate)
            {
                // Objects are deselected before base.Clear, because after it they are no longer
                // reachable from here.
                foreach (var point in m_List)
                    point.IsSelected = false;

                base.Clear();
            }

            if (raiseEvents)
                NotifyCollectionChanged();
        }

        /// <summary>Добавить объект в список</summary>
        /// <param name="mapObject">объект для добавления в список (IMapObject)</param>
        /// <returns>true - success</returns>
        public override bool Add(IMapObject mapObject)
        {
            // mapObject must not be null, since IsSelectable is read before anything else.
            // Non-selectable objects are refused.
            if (!mapObject.IsSelectable || !base.Add(mapObject))
                return false;

            // This is flagged only once the base collection has accepted the object, so a refused
            // duplicate is left as it is.
            mapObject.IsSelected = true;
            NotifyCollectionChanged();
            return true;
        }

        /// <summary>Add a range of items to the current collection [IMapObjectCollection]</summary>
        public override void AddRange(IEnumerable<IMapObject> collection)
        {
            if (collection == null)
                return;

            var isDataChanged = false;
            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;

            // Inside an outer BeginUpdate, the batch is left to the outer caller. Otherwise this
            // call opens its own batch and raises at most one event, and only if something was
            // added.
            if (!lastChangeState)
                BeginUpdate();

            foreach (var mapObject in collection)
            {
                if (Add(mapObject))
                    isDataChanged = true;
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
        }

        /// <summary>Add a range of items to the current collection [IMapObjectCollection]</summary>
        public override void AddRange(IMapCollection mapCollection)
        {
            if (mapCollection == null)
                return;

            var isDataChanged = false;
            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;

            // This follows the same batch rule as the AddRange above.
            if (!lastChangeState)
                BeginUpdate();

            foreach (var mapObject in mapCollection.Items)
            {
                if (Add(mapObject))
                    isDataChanged = true;
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
        }

        /// <summary>Add a range of items to the current collection [IMapObjectCollection]</summary>
        public override void AddRange(IEnumerable collection)
        {
            if (collection == null)
                return;

            var isDataChanged = false;
            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;

            // This follows the same batch rule. Entries that are not IMapObject are skipped.
            if (!lastChangeState)
                BeginUpdate();

            foreach (var item in collection)
            {
                if (item is IMapObject mapObject && Add(mapObject))
                    isDataChanged = true;
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
        }

        /// <summary>Добавить новый объект или заменить имеющийся в коллекции</summary>
        /// <param name="mapObject">объект для добавления в список (IMapObject)</param>
        /// <returns>true - success</returns>
        public override bool AddOrReplace(IMapObject mapObject)
        {
            // Same rule as Add: non-selectable objects are refused, and the flag and event come
            // only after success.
            if (!mapObject.IsSelectable || !base.AddOrReplace(mapObject))
                return false;

            mapObject.IsSelected = true;
            NotifyCollectionChanged();
            return true;
        }

        /// <summary>Удалить MapObject из списка</summary>
        /// <param name="mapObject">объект для удаления из списка (IMapObject)</param>
        /// <returns>true - success</returns>
        public override bool Remove(IMapObject mapObject)
        {
            // A null or unknown object returns false without an event.
            if (mapObject == null || !base.Remove(mapObject))
                return false;

            mapObject.IsSelected = false;
            NotifyCollectionChanged();
            return true;
        }

        /// <summary>Удалить элемент с указанным индексом</summary>
        /// <param name="id">Идентификатор объекта</param>
        /// <returns>true - success</returns>
        public override bool RemoveById(string id)
        {
            var mapObject = GetById(id);
            // base.Remove is used so that this method raises the single event itself.
            if (mapObject == null || !base.Remove(mapObject))
                return false;

            mapObject.IsSelected = false;
            NotifyCollectionChanged();
            return true;
        }

        /// <summary>Удалить элемент с указанным индексом</summary>
        /// <param name="mapObj">Объект для удаления</param>
        /// <returns>true - success</returns>
        public override bool RemoveById(IMapObject mapObj)
        {
            var mapObject = GetById(mapObj);
            if (mapObject == null || !base.Remove(mapObject))
                return false;

            mapObject.IsSelected = false;
            NotifyCollectionChanged();
            return true;
        }

        /// <summary>Удалить все объекты из списка, которые отстутствуют в <paramref name="collection"/></summary>
        /// <param name="collection">Список объектов, которые нужно оставить</param>
        /// <returns>true - success</returns>
        public bool RemoveNotInRange(IEnumerable<IMapObject> collection)
        {
            if (collection == null || Count == 0)
                return false;

            var isDataChanged = false;

            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;
            if (!lastChangeState)
                BeginUpdate();

            // Objects are kept by ObjId, not by reference. An empty argument removes everything.
            var allowedIds = new HashSet<string>();
            foreach (var mapObject in collection)
                allowedIds.Add(mapObject.ObjId);
            // The loop walks backwards so RemoveAt does not shift indexes that are still to be
            // visited.
            for (var i = Count - 1; i >= 0; i--)
            {
                var mapObject = m_List[i];
                if (!allowedIds.Contains(mapObject.ObjId))
                {
                    if (RemoveAt(i))
                    {
                        mapObject.IsSelected = false;
                        isDataChanged = true;
                    }
                }
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
            return isDataChanged;
        }

        /// <summary>Remove a range of items</summary>
        public override bool RemoveRange(IEnumerable<IMapObject> collection)
        {
            if (collection == null)
                return false;

            var isDataChanged = false;
            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;

            if (!lastChangeState)
                BeginUpdate();

            foreach (var mapObject in collection)
            {
                // Once the collection is empty, nothing more can match, so the loop stops early.
                if (Count == 0)
                    break;

                // RemoveById notifies on every success, but the batch suppresses that; EndUpdate
                // raises once.
                if (RemoveById(mapObject))
                    isDataChanged = true;
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
            return isDataChanged;
        }

        /// <summary>Remove a range of items</summary>
        public override bool RemoveRange(IMapCollection mapCollection)
        {
            if (mapCollection == null)
                return false;

            var isDataChanged = false;
            // If events was raised
            var lastChangeState = m_IsRaiseEventsDisabled;

            if (!lastChangeState)
                BeginUpdate();

            foreach (var mapObject in mapCollection.Items)
            {
                if (Count == 0)
                    break;

                if (RemoveById(mapObject))
                    isDataChanged = true;
            }

            if (!lastChangeState)
                EndUpdate(isDataChanged);
            return isDataChanged;
        }

        /// <summary>Внутренний метод - вызывает событие</summary>
        protected void NotifyCollectionChanged()
        {
            if (!m_IsRaiseEventsDisabled)
                OnCollectionChanged?.Invoke();
        }

        /// <summary>Отключить вызов события OnCollectionChange</summary>
        public void BeginUpdate()
        {
            m_IsRaiseEventsDisabled = true;
        }

        /// <summary>Включить вызов события OnCollectionChanged</summary>
        /// <param name="raiseEvent">Дополнительная проверка, нужно ли вызывать событие</param>
        public void EndUpdate(bool raiseEvent)
        {
            m_IsRaiseEventsDisabled = false;
            if (raiseEvent)
                NotifyCollectionChanged();
        }

        /// <summary>Выбрать указанные элементы</summary>
        /// <remarks>Удаляет все ранее выбранные элементы</remarks>
        /// <param name="mapObjects">Элементы для выбора</param>
        public void Select(params IMapObject[] mapObjects)
        {
            // If anything was selected beforehand, clearing alone counts as a change, so an event
            // is raised even when no new object is added.
            var changed = Count > 0;
            try
            {
                BeginUpdate();
                // The clear is silent here; the finally block raises the single event.
                Clear(false);
                if (mapObjects != null)
                    foreach (var obj in mapObjects)
                    {
                        if (Add(obj))
                            changed = true;
                    }
            }
            finally
            {
                EndUpdate(changed);
            }
        }
        #endregion //Map-objects collection...
    }
}
