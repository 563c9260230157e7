/*
 * Keeps a running weighted mean of locations. Each AddPoint folds one location into the current
 * centre in proportion to its weight, so the centre never needs the earlier points again. An empty
 * list leaves the position at 0,0 with a weight of 0.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    /// <summary>Weighted centre of a group of locations</summary>
    public class MapCluster
    {
        public double Latitude { get; private set; }

        public double Longitude { get; private set; }

        public int Weight { get; private set; }

        public MapCluster(IList<IMapLocation> locations)
        {
            foreach (var location in locations)
                AddPoint(location, 1);
        }

        public MapCluster(IMapLocation location, int weight)
        {
            AddPoint(location, weight);
        }

        public void AddPoint(IMapLocation location, int weight)
        {
            // Example: a centre at latitude 10 with Weight 1, given latitude 20 with weight 3,
            // gives total 4 and (10*1 + 20*3) / 4 = 17.5. From Weight 0 the result is simply the
            // added location.
            var total = Weight + weight;
            Latitude = (Latitude * Weight + location.Latitude * weight) / total;
            Longitude = (Longitude * Weight + location.Longitude * weight) / total;
            Weight = total;
        }

        public override string ToString()
        {
            return $"Cluster of {Weight}: {Latitude:000.#####}, {Longitude:000.#####}";
        }
    }
}
