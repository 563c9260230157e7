/*
 * Exposes an identifier of type T, named ObjId, for a map object.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapIndexable<T>
    {
        T ObjId { get; }

    }
}
