/*
 * Declares a circle by radius in metres with fill and border styles.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapCircleArea
    {

        int RadiusMeters { get; }

        IMapObjectStyle FillColorStyle { get; }

        IMapObjectStyle BorderColorStyle { get; }

    }
}
