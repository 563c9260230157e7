/*
 * Declares a located map pin with nullable id, code, pin type reference and notes. The new keyword
 * hides the inherited Id and Code.
 */
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public interface IMapPin : IMapLocation, IIdCode
    {
        new long? Id { get; set; }

        new string Code { get; set; }

        long? RefMapPinType { get; set; }

        IMapPinType MapPinType { get; set; }

        string Notes { get; set; }

    }
}
