/*
 * Declares a node linking two other nodes, with a validity flag.
 */
namespace RaldaNo.TelreVio
{
    public interface INodeLinkObject : INodeObject
    {
        INodeObject From { get; }

        INodeObject To { get; }

        bool IsValid { get; }

    }
}
