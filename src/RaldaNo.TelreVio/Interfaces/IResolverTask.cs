/*
 * Declares a task holding an input address, a settable output address object and a guess list.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public interface IResolverTask
    {
        IMapAddress InputAddress { get; }

        IMapAddressObject OutputAddress { get; set; }

        List<IMapAddressObject> GuessList { get; }
    }
}
