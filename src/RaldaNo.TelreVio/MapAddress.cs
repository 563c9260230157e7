using System.Linq;

namespace RaldaNo.TelreVio
{
    /// <summary>A street address with its location</summary>
    public class MapAddress : IMapAddress
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool IsLocationEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude)
                                      || Latitude.Equals(0.0) && Longitude.Equals(0.0);

        public string StreetNumber { get; set; }

        public string StreetName { get; set; }

        public string StreetType { get; set; }

        public string Suburb { get; set; }

        public string Postcode { get; set; }

        /// <summary>How likely this address is the one looked for</summary>
        public double Probability { get; set; }

        /// <summary>The address parts that are given, in one line</summary>
        public string FullAddress
        {
            get
            {
                return string.Join(" ", new[] { StreetNumber, StreetName, StreetType, Suburb, Postcode }
                    .Where(part => !string.IsNullOrWhiteSpace(part)));
            }
        }

        /// <summary>Orders addresses by their probability</summary>
        public int CompareTo(object obj)
        {
            var address = obj as IMapAddress;
            return address == null ? 1 : Probability.CompareTo(address.Probability);
        }

        public override string ToString()
        {
            return FullAddress;
        }
    }
}
