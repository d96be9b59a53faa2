/*
 * Checks the invariants the calculation rests on. The tables must rise strictly up to 300 mm²,
 * with the default among them. Input must read a decimal comma and treat an empty field as zero. A
 * repeated selection must push no second page.
 */
using System.Linq;
using DORROVO.Model;
using DORROVO.ViewModel;
using PhoneHost;
using Xunit;
using static DORROVO.Tests.TestApp;

namespace DORROVO.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        // Calculate takes the first row that passes, so only ascending tables give the smallest.
        [Fact]
        public void EveryTableAscendsUpTo300AndA2IsListed()
        {
            Assert.Contains(LayingType.A2, LayingType.AllTypes);
            foreach (var type in LayingType.AllTypes)
            {
                var profiles = type.Profiles.Select(p => p.Profile).ToList();
                // Each cross-section is paired with the next, so a duplicate size fails as well as
                // a drop.
                Assert.True(profiles.Zip(profiles.Skip(1), (a, b) => a < b).All(x => x), type.Name);
                Assert.Equal(300, profiles.Last());
            }
        }

        [Fact]
        public void CommaParsesAndAnEmptyFieldCountsAsZero()
        {
            var vm = Start();
            vm.CurrentStr = "32,5";
            // √3 · 400 V · 32.5 A · 0.9 ≈ 20 265 W, which shows as 20.26.
            Assert.Equal(20.26, Number(vm.PowerStr));

            vm.CurrentStr = "";
            Assert.Equal(0, Number(vm.PowerStr));
            // No current means no power and the smallest row, 1.5 mm².
            Assert.Equal(1.5, Number(vm.RecommendedProfileStr));
        }

        [Fact]
        public void SelectingTheSameItemAgainDoesNothing()
        {
            var vm = Start();
            vm.OpenAccumulationFactorSelectionCommand.Execute(null);
            var level = (AccumulationFactorSelectionViewModel)Top.BindingContext;
            level.SelectedItem = level.AccumulationDefinitions[1];
            level.SelectedItem = level.AccumulationDefinitions[1];
            Phone.MainThread.Run();
            // The stack holds the calculator, the first level and one sub-level: the group was
            // pushed once, not twice.
            Assert.Equal(3, Top.Navigation.NavigationStack.Count);
        }
    }
}
