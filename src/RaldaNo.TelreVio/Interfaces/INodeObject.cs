/*
 * Declares a node identified by object id and backed by a map object.
 */
namespace RaldaNo.TelreVio
{
    public interface INodeObject
    {
        string ObjId { get; }

        IMapObject NodeObject { get; }

    }
}
