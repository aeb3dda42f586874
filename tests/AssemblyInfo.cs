using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The windows, the message-box answering and the shared stand-in data do not mix across threads: tests run one at a
// time. Under Mono, the first use of System.Web's HttpUtility (SdlUtils' documents) swaps the configuration system, after
// which this test domain no longer reads Tests.dll.config; so the SdlUtils collection runs last.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.SdlUtilsLast", "Tests")]

namespace Tests
{
    public class SdlUtilsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> pCollections)
        {
            return pCollections.OrderBy(C => C.DisplayName.Contains("SdlUtils") ? 1 : 0).ToList();
        }
    }
}
