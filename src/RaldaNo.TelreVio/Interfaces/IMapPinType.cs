/*
 * Declares a pin type with nullable id, description and image.
 */
using System.Drawing;

using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public interface IMapPinType : IIdCode
    {
        new long? Id { get; set; }

        string Description { get; set; }

        Bitmap Image { get; set; }

    }
}
