using System.Linq;
using DORROVO.Model;
using Xunit;

namespace DORROVO.Tests
{
    public class LayingTypeTests
    {
        // Calculate takes the first row that passes, so only ascending tables give the smallest.
        [Fact]
        public void EveryTableAscendsUpTo300AndA2IsListed()
        {
            Assert.Contains(LayingType.A2, LayingType.AllTypes);
            foreach (var type in LayingType.AllTypes)
            {
                var profiles = type.Profiles.Select(p => p.Profile).ToList();
                Assert.True(profiles.Zip(profiles.Skip(1), (a, b) => a < b).All(x => x), type.Name);
                Assert.Equal(300, profiles.Last());
            }
        }
    }
}
