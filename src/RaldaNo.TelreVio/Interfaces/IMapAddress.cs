/*
 * An address result with its street parts, a one-line form and a probability; it is also a
 * comparable location.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapAddress : IMapLocation, System.IComparable
    {
        string StreetNumber { get; }

        string StreetName { get; }

        string StreetType { get; }

        string Suburb { get; }

        string Postcode { get; }

        string FullAddress { get; }

        double Probability { get; }

    }
}
