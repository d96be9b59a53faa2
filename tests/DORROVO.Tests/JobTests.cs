/*
 * Starts the app afresh for each test and drives it through the calculator's view model the way
 * the pages bind it. Inputs are set as strings, as if typed, and results are read back as text and
 * turned into numbers. Work the app queues for the main thread, such as the store's connect answer
 * and the pop back after a selection, happens only when Phone.MainThread.Run is called. The tests
 * therefore run it between an action and the check that depends on it. Store's SetBought raises
 * the store's update at once, reporting a purchase or its loss.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DORROVO.Model;
using DORROVO.View;
using DORROVO.ViewModel;
using PhoneHost;
using Xamarin.Forms;
using Xunit;
using static DORROVO.Tests.TestApp;

namespace DORROVO.Tests
{
    /// <summary>
    /// One test a job of shared/DESIGN.md, driven through the view models as the pages bind them.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsTheCalculatorWithTheDefaults()
        {
            var vm = Start();
            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.Same(vm, Assert.IsType<CalculatorPage>(navigation.CurrentPage).BindingContext);
            Assert.Same(LayingType.A2, vm.LayingType);
            // The defaults are 400 V three-phase, a 3 % voltage loss held as the fraction 0.03,
            // and a grouping factor of 1.
            Assert.Equal(400, vm.Voltage);
            Assert.Equal(0.03, vm.VoltageLossRelative);
            Assert.Equal(1.0, vm.AccumulationFactor);
        }

        [Fact]
        public void CrossSectionFromCurrent()
        {
            var vm = Start();
            vm.CurrentStr = "32";
            vm.LengthStr = "50";
            // With 400 V and a power factor of 0.9, √3 · 400 V · 32 A · 0.9 = 19 953 W, shown as
            // 19.95. The loss may be 3 % of 400 V, which is 12 V, so √3 · 32 A · 50 m · 0.9 / (56
            // · 12 V) = 3.7 mm².
            Assert.Equal(19.95, Number(vm.PowerStr));
            Assert.Equal(3.7, Number(vm.ProfileForVoltageLossStr));
            // The 6 mm² row of A2 carries only 29 A three-phase, so the smallest row that passes
            // is 10 mm² with 39 A, which is above the 3.7 mm² the loss asks for.
            Assert.Equal(10, Number(vm.RecommendedProfileStr));

            // A2 carries at most 298 A three-phase.
            vm.CurrentStr = "300";
            // The error text names the largest cross-section, and a current that fits again clears
            // it to an empty string, not null.
            Assert.Contains("300mm²", vm.CalculationError);
            vm.CurrentStr = "32";
            Assert.Equal("", vm.CalculationError);
        }

        [Fact]
        public void CrossSectionFromPower()
        {
            var vm = Start();
            vm.PowerStr = "19.95";
            // Typing the power works backwards: 19 950 W / (√3 · 400 V · 0.9) ≈ 32 A, compared
            // here to whole amperes.
            Assert.Equal(32, Number(vm.CurrentStr), 0);
            Assert.Equal(10, Number(vm.RecommendedProfileStr));

            vm.CurrentStr = "16";
            // The current then drives the power again: √3 · 400 V · 16 A · 0.9 ≈ 9 977 W, shown as
            // 9.98.
            Assert.Equal(9.98, Number(vm.PowerStr));
        }

        [Fact]
        public void SinglePhaseIsLockedUntilBought()
        {
            var vm = Start();
            // Lets the store's queued connect answer arrive before the mode is tried.
            Phone.MainThread.Run();
            vm.Mode1Phase = true;
            // Without the add-on the switch is refused: it reads false straight after being set,
            // and the voltage stays at 400.
            Assert.False(vm.Mode1Phase);
            Assert.Equal("400", vm.VoltageStr);

            Store.SetBought(true);
            // SetBought raises the update at once, so no Run is needed before the mode unlocks.
            Assert.True(vm.Mode1PhaseAvailable);
            // 30 A: 6 mm² in A2's single-phase column (32 A), 10 mm² three-phase (6 mm²: 29 A).
            // The voltage is typed first, so switching the mode leaves its text as it is.
            vm.VoltageStr = "230";
            vm.CurrentStr = "30";
            vm.LengthStr = "10";
            Assert.Equal(10, Number(vm.RecommendedProfileStr));
            vm.Mode1Phase = true;
            Assert.Equal("230", vm.VoltageStr);
            // Single-phase power drops the √3: 230 V · 30 A · 0.9 = 6 210 W, shown as 6.21.
            Assert.Equal(6.21, Number(vm.PowerStr));
            Assert.Equal(6, Number(vm.RecommendedProfileStr));
            // 2 · 30 A · 10 m · 0.9 / (56 · 6.9 V) = 1.4; √3 would give 1.2.
            Assert.Equal(1.4, Number(vm.ProfileForVoltageLossStr));

            Store.SetBought(false);
            // Losing the add-on switches single-phase off and puts back 400 V, even over the typed
            // 230.
            Assert.False(vm.Mode1Phase);
            Assert.Equal("400", vm.VoltageStr);
        }

        [Fact]
        public void ChoosingTheLayingType()
        {
            var vm = Start();
            vm.CurrentStr = "32";
            vm.OpenLayingTypeSelectionCommand.Execute(null);
            // Opening pushes the selection page at once; only the pop back after a choice waits
            // for Run.
            var selection = (LayingTypeSelectionViewModel)Assert.IsType<LayingTypeSelectionPage>(Top).BindingContext;

            selection.SelectedItem = selection.LayingTypes.Single(t => t.Name == "C");
            Phone.MainThread.Run();
            Assert.IsType<CalculatorPage>(Top);
            Assert.Equal("C", vm.LayingType.Name);
            // In C the 4 mm² row carries exactly 32 A three-phase and is chosen, so a row whose
            // ampacity equals the current passes. 4 mm² also covers the 3.7 mm² the loss needs.
            Assert.Equal(4, Number(vm.RecommendedProfileStr));
            // The choice is saved at once under LayingType, as the type's name.
            Assert.Equal("C", Application.Current.Properties["LayingType"]);
        }

        [Fact]
        public void ChoosingTheGroupingFactor()
        {
            var vm = Start();
            vm.OpenAccumulationFactorSelectionCommand.Execute(null);
            var level = (AccumulationFactorSelectionViewModel)Top.BindingContext;
            // Choosing a leaf entry sets the factor and returns to the calculator.
            level.SelectedItem = level.AccumulationDefinitions.Single(d => d.Display == "Standard");
            Phone.MainThread.Run();
            Assert.IsType<CalculatorPage>(Top);
            Assert.Equal(1.0, Number(vm.AccumulationFactorStr));

            vm.OpenAccumulationFactorSelectionCommand.Execute(null);
            level = (AccumulationFactorSelectionViewModel)Top.BindingContext;
            // The selection page's content is the ListView itself, so the row is tapped through
            // the list rather than by setting SelectedItem.
            var rows = (ListView)((ContentPage)Top).Content;
            rows.NotifyRowTapped(1, null);
            Phone.MainThread.Run();
            // Back without a choice, then a tap on the same group.
            Top.Navigation.PopAsync();
            Phone.MainThread.Run();
            // Going back shows the same first-level view model, not a new one.
            Assert.Same(level, Top.BindingContext);
            rows.NotifyRowTapped(1, null);
            Phone.MainThread.Run();
            var subLevel = (AccumulationFactorSelectionViewModel)Top.BindingContext;
            // The sub-level gets the group's own SubDefinitions list: the same object, not a copy.
            Assert.Same(level.AccumulationDefinitions[1].SubDefinitions, subLevel.AccumulationDefinitions);

            subLevel.SelectedItem = subLevel.AccumulationDefinitions.First(d => d.Factor == 0.70);
            Phone.MainThread.Run();
            // Picking a leaf on the sub-level pops both levels, back to the calculator.
            Assert.IsType<CalculatorPage>(Top);
            Assert.Equal(0.70, Number(vm.AccumulationFactorStr));
        }

        [Fact]
        public void AmpacityTableFollowsTheAddOn()
        {
            var vm = Start();
            vm.OpenProfileCurrentTableCommand.Execute(null);
            // The title joins a fixed label with the type's name, and the list shows A2's own
            // Profiles object.
            Assert.Equal("Strombelastbarkeit A2", Assert.IsType<ProfileCurrentTablePage>(Top).Title);
            var list = Top.FindByName<ListView>("ListView");
            Assert.Same(LayingType.A2.Profiles, list.ItemsSource);
            // The single-phase column stays hidden until the add-on is bought.
            Assert.False(((ProfileCurrentTableViewModel)Top.BindingContext).Show1Phase);

            Store.SetBought(true);
            // A new table page is opened, and its view model sees the add-on as bought.
            vm.OpenProfileCurrentTableCommand.Execute(null);
            Assert.True(((ProfileCurrentTableViewModel)Top.BindingContext).Show1Phase);
        }

        [Fact]
        public void ImprintShowsVersionAndDisclaimer()
        {
            var vm = Start();
            vm.OpenImpressumCommand.Execute(null);
            var imprint = (ImpressumViewModel)Assert.IsType<ImpressumPage>(Top).BindingContext;
            var version = Assembly.GetEntryAssembly().GetName().Version;
            Assert.Equal(version.ToString(3) + " (" + version.Revision + ")", imprint.VersionString);
            Assert.NotEmpty(imprint.Disclaimer);
        }

        [Fact]
        public void PurchaseButtonWaitsForTheStoreAndStaysUnpaid()
        {
            var vm = Start();
            // Purchase stays disabled until the store's queued connect answer runs; after that,
            // the button text carries the price.
            Assert.False(vm.CanPurchase);
            Phone.MainThread.Run();
            Assert.True(vm.CanPurchase);
            Assert.Contains(Store.AddOnPrice, vm.AddOnPurchaseText);

            var storeAnswers = 0;
            // Subscribed only after Run, so the connect answer is not in the count.
            Store.Update += (sender, e) => storeAnswers++;
            vm.StartPurchaseCommand.Execute(null);
            // A purchase that does not complete still answers with exactly one update, leaving the
            // add-on unbought and a new purchase possible.
            Assert.Equal(1, storeAnswers);
            Assert.False(vm.Mode1PhaseAvailable);
            Assert.True(vm.CanPurchase);
        }

        [Fact]
        public async Task SettingsPersistAcrossStarts()
        {
            var vm = Start();
            Phone.MainThread.Run();
            Store.SetBought(true);
            vm.LayingType = LayingType.AllTypes.Single(t => t.Name == "E");
            // The loss is typed in percent: "5" is kept as 0.05.
            vm.VoltageLossRelativeStr = "5";
            vm.AccumulationFactorStr = "0.70";
            vm.Mode1Phase = true;
            await Application.Current.SavePropertiesAsync();

            // The second Start keeps the saved settings and must find every value set above.
            vm = Start(keepSettings: true);
            Assert.Equal("E", vm.LayingType.Name);
            Assert.Equal(0.05, vm.VoltageLossRelative);
            Assert.Equal(0.70, vm.AccumulationFactor);
            Assert.True(vm.Mode1Phase);
            // The single-phase choice comes back together with its 230 V.
            Assert.Equal("230", vm.VoltageStr);

            Application.Current.Properties["LayingType"] = "Z";
            Application.Current.Properties["VoltageLossRelative"] = "-1";
            Application.Current.Properties["AccumulationFactor"] = "x";
            await Application.Current.SavePropertiesAsync();
            vm = Start(keepSettings: true);
            // Each bad value falls back to its own default, on its own: an unknown name, a
            // negative loss and a non-number.
            Assert.Same(LayingType.A2, vm.LayingType);
            Assert.Equal(0.03, vm.VoltageLossRelative);
            Assert.Equal(1.0, vm.AccumulationFactor);
        }
    }
}
