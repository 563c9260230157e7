using System;

namespace RaldaNo.TelreVio
{
    /// <summary>Drawing priority of a collection, in rising order</summary>
    public enum MapPriorityEnum
    {
        Low,
        Normal,
        MidHigh,
    }

    /// <summary>Where a label stands beside its object</summary>
    public enum MapLabelPositionEnum
    {
        Up,
        Down,
        TopCenter,
        BottomRight,
        Center,
        MiddleOver,
        MiddleOut,
    }

    /// <summary>Order of a sorted collection</summary>
    public enum MapSortTypeEnum
    {
        UnSorted,
        Ascending,
        Descending,
    }

    /// <summary>Units of a distance</summary>
    public enum MapDistanceUnitsEnum
    {
        Metres,
        Kilometers,
    }

    /// <summary>How a selection was made</summary>
    public enum MapSelectionActionEnum
    {
    }

    /// <summary>State of a map pin: the origin bits (<see cref="Mask"/>) and what was done with it</summary>
    [Flags]
    public enum MapPinStateEnum
    {
        GeneratedByLoad = 0x01,
        GeneratedByUser = 0x02,
        Mask = GeneratedByLoad | GeneratedByUser,
        Readen = 0x04 | GeneratedByLoad,
        ReadyForInsert = 0x08 | GeneratedByUser,
        ReadenForDelete = 0x10 | GeneratedByLoad,
        ReadyForDelete = 0x20 | GeneratedByUser,
        New = 0x40,
        Deleted = 0x80,
    }
}
