/*
 * Pairs an input address with its resolved output address and an initially empty list of candidate
 * matches.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public class ResolverTask : IResolverTask
    {
        public IMapAddress InputAddress { get; set; }
        public IMapAddressObject OutputAddress { get; set; }
        public List<IMapAddressObject> GuessList { get; } = new List<IMapAddressObject>();

        public ResolverTask(IMapAddress inputAddress)
        {
            InputAddress = inputAddress;
        }
    }
}
