/*
 * A marker interface that declares no members.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapMatrix
    {
    }
}
