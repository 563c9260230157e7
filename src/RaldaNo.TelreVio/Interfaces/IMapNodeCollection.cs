/*
 * Declares a map collection seen as nodes, with a highlighted node, visibility and emptiness
 * flags, node and area enumeration, and hide and show hooks.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public interface IMapNodeCollection : IMapCollection
    {
        INodeObject HighlightedNode { get; set; }

        bool IsVisible { get; }

        bool IsEmpty { get; }

        IEnumerable<INodeObject> GetNodes();

        IEnumerable<INodeObject> GetVisibleNodes();

        IEnumerable<IMapCircleArea> GetAreas();

        void HideObjects();

        void OnObjectShown(string objId);

    }
}
