/*
 * Gives an object an optional numeric Id and a string Code.
 */
namespace RaldaNo.TelreVio
{
    public interface IIdCode
    {
        long? Id { get; }

        string Code { get; }

    }
}
