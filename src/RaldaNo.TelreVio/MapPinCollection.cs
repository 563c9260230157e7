using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    /// <summary>MapPin's collection</summary>
    [DebuggerDisplay("MapPinCollection - {Count} items")]
    public class MapPinCollection : MapHashCollection, IMapPinCollection
    {
        /// <summary>Событие добавления новой метки</summary>
        public event MapPinChangedDelegate OnMapPinAdd;
        /// <summary>Событие удаления метки</summary>
        public event MapPinChangedDelegate OnMapPinDelete;
        /// <summary>Событие сохранения изменений списка меток</summary>
        public event MapPinChangedDelegate OnMapPinSave;

        private static readonly IMapObjectStyle m_DefaultStyle;
        /// <summary>Стиль объекта на карте по умолчанию</summary>
        protected override IMapObjectStyle DefaultStyle { get { return m_DefaultStyle; } }

        /// <summary>Static constructor</summary>
        static MapPinCollection()
        {
            // The default style is looked up under a fixed key, so every MapPinCollection draws
            // with the style stored under "MapPinCollection:DefaultStyle".
            m_DefaultStyle = MapDisposableResourceStorage.Instance.GetMapObjectStyle("MapPinCollection:DefaultStyle", () => new MapObjectStyle());
        }

        /// <summary>Список удаленных меток</summary>
        private readonly MapCollection m_DeletedPins = new MapCollection("", MapPriorityEnum.MidHigh);

        /// <summary>Список удаленных меток</summary>
        public virtual IMapCollection DeletedPins
        {
            get { return m_DeletedPins; }
            // The setter ignores its value. DeletedPins always returns the same internal list,
            // which Delete fills.
            set { }
        }

        #region .ctor...

        /// <summary>Конструктор по умолчанию [MapPin items]</summary>
        public MapPinCollection()
            : base("MapPinCollection", MapPriorityEnum.MidHigh)
        {
            Init();
        }

        private void Init()
        {
            UsePersonalizedStyle = true;
            DrawLinks = false;
        }
        #endregion //.ctor...

        #region Добавляем/Удаляем/Загружаем/Сохраняем метки...
        /// <summary>Добавить объект в список [MapPinObject]</summary>
        /// <param name="mapObject">объект для добавления в список ()</param>
        /// <returns>true - объект успешно добавлен</returns>
        public override bool Add(IMapObject mapObject)
        {
            // Anything that is not an IMapPinObject, null included, is refused with false before
            // the base collection sees it.
            return (mapObject is IMapPinObject) && base.Add(mapObject);
        }

        /// <summary>Добавить список объектов в текущий список [MapPinObject collection]</summary>
        /// <param name="mapCollection">список объектов для добавления в (MapPinObject collection)</param>
        public override void AddRange(IMapCollection mapCollection)
        {
            // A collection that is not an IMapPinCollection is ignored as a whole. Its items are
            // not filtered one by one.
            if (mapCollection is IMapPinCollection)
                base.AddRange(mapCollection);
        }

        /// <summary>Insert IMapPinObject</summary>
        public override bool Insert(int index, IMapObject mapObject)
        {
            return (mapObject is IMapPinObject) && base.Insert(index, mapObject);
        }

        /// <summary>Добавить новую метку на карту</summary>
        /// <param name="pin">information about new pin</param>
        /// <param name="suppressEvents">не генерировать событие</param>
        /// <returns>true - success</returns>
        public virtual bool Add(IMapPinObject pin, bool suppressEvents = false)
        {
            // OnMapPinAdd is raised only after the base collection has accepted the pin. A
            // rejected add stays silent.
            if (!base.Add(pin))
                return false;

            if ((!suppressEvents) && OnMapPinAdd != null)
                OnMapPinAdd(this, pin);

            return true;
        }

        /// <summary>Delete(cancel) the map pin</summary>
        /// <param name="pin">information about pin</param>
        /// <param name="suppressEvents">не генерировать событие</param>
        /// <returns>true - success</returns>
        public virtual bool Delete(IMapPinObject pin, bool suppressEvents = false)
        {
            // A pin that is not in this collection is refused, so it never reaches the deleted
            // list.
            if (pin == null || !Contains(pin))
                return false;

            if (!Remove(pin))
                return false;

            // Добавляем его в список измененных для последующего сохранения в базе данных
            if ((pin.State & MapPinStateEnum.New) != MapPinStateEnum.New)
            {
                // Only pins without the New flag get here. A pin that was never saved is simply
                // dropped, while a stored one is flagged Deleted and kept for the next save.
                pin.State |= MapPinStateEnum.Deleted;
                m_DeletedPins.Add(pin);
            }

            if ((!suppressEvents) && OnMapPinDelete != null)
                OnMapPinDelete(this, pin);

            return true;
        }

        /// <summary>Загружаем список меток [MapPinObject collection]</summary>
        public virtual void Load()
        {
        }

        /// <summary>Сохраняем список меток [MapPinObject collection]</summary>
        public virtual void Save(bool suppressEvents = false)
        {
            // The handler receives null as the pin, because a save covers the whole list.
            if ((!suppressEvents) && OnMapPinSave != null)
                OnMapPinSave(this, null);
        }

        /// <summary>
        /// These explicit interface members forward to the class's own GetById and ContainsKey.
        /// </summary>
        IMapObject IMapHashCollection.GetById(string objId)
        {
            return GetById(objId);
        }

        bool IMapHashCollection.ContainsKey(string objId)
        {
            return ContainsKey(objId);
        }
        #endregion //Добавляем/Удаляем/Загружаем/Сохраняем метки...
    }
}
