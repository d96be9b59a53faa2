/*
 * Sizes a copper cable from text inputs that are parsed as numbers on demand. Power and current
 * are kept consistent with each other, with whichever was typed last as the fixed value. Each
 * input change reruns Calculate, which works out the cross-section that keeps the voltage drop
 * within the allowed share. It then shows the first profile of the laying type that also carries
 * the current after division by the accumulation factor. Laying type, allowed loss, accumulation
 * factor and single-phase settings are saved in Application.Current.Properties and restored in the
 * constructor. Selection pages are pushed and their view models' tasks awaited to receive a
 * choice, and single-phase availability follows the add-on manager's Update event.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using JetBrains.Annotations;
using DORROVO.Model;
using DORROVO.PlatformServices;
using DORROVO.View;
using Xamarin.Forms;

namespace DORROVO.ViewModel
{
    public class CalculatorViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Conductivity constant in the denominator of Calculate's voltage-drop formula; a larger
        /// value gives a smaller required cross-section.
        /// </summary>
        private const double KappaCopper = 56.0;
        private readonly IAddOnManager _addOnManager;

        /// <summary>
        /// True while current is the given value and power is derived from it; false after power
        /// was typed, so current is derived instead. It starts true, so power follows current until
        /// PowerStr is first set.
        /// </summary>
        private bool _currentFix = true;

        /// <summary>
        /// Default three-phase voltage; Mode1Phase overwrites it with 230 or 400 whenever the mode
        /// changes.
        /// </summary>
        private string _voltageStr = "400";

        private string _currentStr;
        private string _powerStr;
        private string _cosPhiStr = "0.9";
        private string _lengthStr;
        private string _voltageLossRelativeStr;
        private string _accumulationFactorStr;
        private LayingType _layingType;
        private ICommand _openLayingTypeSelectionCommand;
        private ICommand _openAccumulationFactorSelectionCommand;
        private string _profileForVoltageLossStr;
        private string _recommendedProfileStr;
        private string _calculationError;
        private ICommand _openProfileCurrentTableCommand;

        private bool _mode1Phase;
        private ICommand _openImpressumCommand;
        private ICommand _startPurchaseCommand;
        private bool _readyToPurchase;
        private bool _mode1PhaseAvailable; 

        /// <summary>
        /// Restores saved settings, falling back to defaults when a key is missing, holds the wrong
        /// type or, for numbers, does not parse to a positive value. Mode1PhaseAvailable is set
        /// before Mode1Phase because Mode1Phase's initial value and setter both depend on it.
        /// </summary>
        public CalculatorViewModel()
        {
            IsAndroid = Device.RuntimePlatform == Device.Android;
            _addOnManager = DependencyService.Get<IAddOnManager>();
            _addOnManager.Update += AddOnManagerOnUpdate;

            // A saved name that matches no type gives null here, which the next check replaces
            // with A2.
            if (Application.Current.Properties.TryGetValue("LayingType", out var layingTypeObj) && layingTypeObj is string layingTypeStr)
                    _layingType = LayingType.AllTypes.FirstOrDefault(t => t.Name == layingTypeStr);

            if (_layingType == null)
                _layingType = LayingType.A2;

            // Saved as percent text, so "3" becomes 0.03 in VoltageLossRelative. Requiring a
            // positive value keeps a saved zero or unparsable text from yielding a zero voltage
            // loss, which Calculate divides by.
            if (Application.Current.Properties.TryGetValue("VoltageLossRelative", out var lossObj) && lossObj is string lossStr && Parse(lossStr) > 0)
                _voltageLossRelativeStr = lossStr;
            else
                _voltageLossRelativeStr = "3";

            // The same positive check keeps a zero factor, which divides the current in Calculate,
            // from being restored.
            if (Application.Current.Properties.TryGetValue("AccumulationFactor", out var accObj) && accObj is string accStr &&
                Parse(accStr) > 0)
                _accumulationFactorStr = accStr;
            else
                _accumulationFactorStr = "1.0";
      
            // On any platform other than Android single-phase is always available; on Android only
            // a saved true flag unlocks it until the add-on manager reports.
            Mode1PhaseAvailable = (IsAndroid && Application.Current.Properties.TryGetValue("Mode1PhaseAvailable", out var mode1PhaseAvailableObj) && mode1PhaseAvailableObj is bool mode1PhaseAvailable && mode1PhaseAvailable) || !IsAndroid;
            // Restored as true only if it was saved as true and is available now; going through
            // the setter then switches the voltage to 230 and recalculates.
            Mode1Phase = Application.Current.Properties.TryGetValue("Mode1Phase", out var mode1PhaseObj) && mode1PhaseObj is bool mode1Phase && mode1Phase && Mode1PhaseAvailable;
        }

        /// <summary>
        /// Mirrors the add-on manager's state and saves availability so the next start on Android
        /// can restore it. Losing availability also switches off single-phase mode, which resets
        /// the voltage to 400.
        /// </summary>
        private void AddOnManagerOnUpdate(object sender, EventArgs e)
        {           
            Mode1PhaseAvailable = _addOnManager.AddOnsAvailable;
            ReadyToPurchase = _addOnManager.CanPurchase;
            Application.Current.Properties["Mode1PhaseAvailable"] = Mode1PhaseAvailable;
            if (!Mode1PhaseAvailable)
                Mode1Phase = false;
        }

        public bool Mode1Phase
        {
            get => _mode1Phase;
            set
            {
                if (value == _mode1Phase)
                    return;

                // Availability is applied after the equality check, so a request for true while
                // unavailable still sets false and raises PropertyChanged. A bound switch
                // therefore falls back, and the voltage is reset to 400.
                value = value && Mode1PhaseAvailable;
                _mode1Phase = value;
                OnPropertyChanged();
                // Switching mode replaces any typed voltage with the mode's default.
                if (value)
                    VoltageStr = "230";
                else
                    VoltageStr = "400";
                // The mode enters both formulas, so they are refreshed even when the voltage text
                // was already the default.
                UpdatePowerCurrent();
                Calculate();
                Application.Current.Properties["Mode1Phase"] = value;
            }
        }

        public string CalculationError
        {
            get => _calculationError;
            set
            {
                if (value == _calculationError)
                    return;

                _calculationError = value;
                OnPropertyChanged();
            }
        }

        public string VoltageStr
        {
            get => _voltageStr;
            set
            {
                if (value == _voltageStr)
                    return;

                _voltageStr = value;
                OnPropertyChanged();
                // A new voltage re-derives whichever of power and current was not typed last.
                UpdatePowerCurrent();
                Calculate();
            }
        }

        public bool IsAndroid { get; }

        public string CurrentStr
        {
            get => _currentStr;
            set
            {
                if (value == _currentStr)
                    return;

                _currentStr = value;
                OnPropertyChanged();
                // Marks current as the fixed input, so the power text is recalculated from it.
                _currentFix = true;
                UpdatePowerCurrent();
                Calculate();
            }
        }

        public string PowerStr
        {
            get => _powerStr;
            set
            {
                if (value == _powerStr)
                    return;

                _powerStr = value;
                OnPropertyChanged();
                // Marks power as the fixed input; the current is then derived from it and fed into
                // Calculate.
                _currentFix = false;
                UpdatePowerCurrent();
                Calculate();
            }
        }

        public string CosPhiStr
        {
            get => _cosPhiStr;
            set
            {
                if (value == _cosPhiStr)
                    return;

                _cosPhiStr = value;
                OnPropertyChanged();
                UpdatePowerCurrent();
                Calculate();
            }
        }

        public string LengthStr
        {
            get => _lengthStr;
            set
            {
                if (value == _lengthStr)
                    return;

                _lengthStr = value;
                OnPropertyChanged();
                // Length enters only the voltage-drop limit, so power and current are left as they
                // are.
                Calculate();
            }
        }

        public string VoltageLossRelativeStr
        {
            get => _voltageLossRelativeStr;
            set
            {
                if (value == _voltageLossRelativeStr)
                    return;

                _voltageLossRelativeStr = value;
                OnPropertyChanged();
                Calculate();
                // Saved as raw text; the constructor restores it only if it parses to a positive
                // number.
                Application.Current.Properties["VoltageLossRelative"] = value;
            }
        }

        public LayingType LayingType
        {
            get => _layingType;
            set
            {
                if (Equals(value, _layingType))
                    return;

                _layingType = value;
                OnPropertyChanged();
                Calculate();
                // Saved by name; a null type saves null, which the constructor replaces with A2.
                Application.Current.Properties["LayingType"] = value?.Name;
            }
        }

        /// <summary>
        /// Turns commas into dots and parses with the invariant culture, so "1,5" and "1.5" both
        /// give 1.5. Null, empty or unparsable text gives 0, so an empty field counts as zero in
        /// every formula.
        /// </summary>
        private double Parse(string str)
        {
            if (!double.TryParse(str?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double value))
                return 0;

            return value;
        }

        public double Voltage => Parse(VoltageStr);
        public double Current => Parse(CurrentStr);
        public double CosPhi => Parse(CosPhiStr);
        public double Power => Parse(PowerStr);
        public double Length => Parse(LengthStr);
        public double AccumulationFactor => Parse(AccumulationFactorStr);
        /// <summary>
        /// Percent to fraction: "3" gives 0.03.
        /// </summary>
        public double VoltageLossRelative => Parse(VoltageLossRelativeStr) / 100.0;

        /// <summary>
        /// Keeps power and current consistent through voltage and cos φ, with √3 for three-phase.
        /// It writes the backing fields and raises PropertyChanged itself, so _currentFix is not
        /// flipped and the setters' Calculate does not run again. Example, three-phase, 400 V, 16
        /// A, cos φ 0.9: √3·400·16·0.9/1000 ≈ 9.98; single-phase at 230 V gives 230·16·0.9/1000 =
        /// 3.31.
        /// </summary>
        private void UpdatePowerCurrent()
        {
            if (_currentFix)
            {
                var powerValue = Mode1Phase ? Voltage * Current * CosPhi / 1000 : Math.Sqrt(3) * Voltage * Current * CosPhi / 1000;

                // "0.##" formats with the current culture and may write a comma; Parse reads
                // either separator back.
                _powerStr = powerValue.ToString("0.##");
                OnPropertyChanged(nameof(PowerStr));
            }
            else
            {
                // Inverse of the power formula; a voltage or cos φ of 0 gives infinity or NaN here
                // rather than an exception.
                var value = Mode1Phase ? Power * 1000 / (Voltage * CosPhi) : Power * 1000 / (Math.Sqrt(3) * Voltage * CosPhi);

                _currentStr = value.ToString("0.##");
                OnPropertyChanged(nameof(CurrentStr));
            }
        }

        public ICommand OpenLayingTypeSelectionCommand => _openLayingTypeSelectionCommand ??
                                                          (_openLayingTypeSelectionCommand = new Command(OpenLayingTypeSelection_Execute));

        public ICommand OpenAccumulationFactorSelectionCommand => _openAccumulationFactorSelectionCommand ??
                                                          (_openAccumulationFactorSelectionCommand = new Command(OpenAccumulationFactorSelection_Execute));

        /// <summary>
        /// Opens the top-level factor picker over the static default tree and waits for its task; a
        /// null result, from leaving the page without a choice, keeps the current factor.
        /// </summary>
        private async void OpenAccumulationFactorSelection_Execute()
        {
            var viewModel = new AccumulationFactorSelectionViewModel(AccumulationFactorSelectionViewModel.DefaultDefinitions);
            var page = new AccumulationFactorSelectionPage(viewModel);
            await Application.Current.MainPage.Navigation.PushAsync(page);
            var result = await viewModel.SelectedAccumulationFactor;
            if (result == null)
                return;

            // Formatted to two places, e.g. 0.8 becomes "0.80"; the setter then recalculates and
            // saves the text.
            AccumulationFactorStr = result.Value.ToString("0.00");
        }

        public string AccumulationFactorStr
        {
            get => _accumulationFactorStr;
            set
            {
                if (value == _accumulationFactorStr)
                    return;

                _accumulationFactorStr = value;
                OnPropertyChanged();
                Calculate();
                Application.Current.Properties["AccumulationFactor"] = value;
            }
        }

        public string ProfileForVoltageLossStr
        {
            get => _profileForVoltageLossStr;
            set
            {
                if (value == _profileForVoltageLossStr)
                    return;

                _profileForVoltageLossStr = value;
                OnPropertyChanged();
            }
        }

        public string RecommendedProfileStr
        {
            get => _recommendedProfileStr;
            set
            {
                if (value == _recommendedProfileStr)
                    return;

                _recommendedProfileStr = value;
                OnPropertyChanged();
            }
        }

        public ICommand OpenProfileCurrentTableCommand => _openProfileCurrentTableCommand ??
                                                          (_openProfileCurrentTableCommand = new Command(OpenProfileCurrentTable_Execute));
        /// <summary>
        /// AddOnPurchaseText and CanPurchase are computed from this value, so their change is
        /// raised as well.
        /// </summary>
        public bool Mode1PhaseAvailable
        {
            get => _mode1PhaseAvailable;
            set
            {
                if (_mode1PhaseAvailable == value)
                    return;

                _mode1PhaseAvailable = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(AddOnPurchaseText));
                OnPropertyChanged(nameof(CanPurchase));
            }
        }

        /// <summary>
        /// Same dependents as Mode1PhaseAvailable, so both are raised again.
        /// </summary>
        public bool ReadyToPurchase
        {
            get => _readyToPurchase;
            set
            {
                if (_readyToPurchase == value)
                    return;

                _readyToPurchase = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(AddOnPurchaseText));
                OnPropertyChanged(nameof(CanPurchase));
            }
        }

        /// <summary>
        /// Purchasing is offered only while the store is ready and the add-on is still locked.
        /// </summary>
        public bool CanPurchase => ReadyToPurchase && !Mode1PhaseAvailable;
        /// <summary>
        /// The unlocked text takes precedence; the price appears only while purchasing is possible.
        /// </summary>
        public string AddOnPurchaseText
        {
            get
            {
                if (Mode1PhaseAvailable)
                    return "Wechselstrom freigeschaltet";

                if (ReadyToPurchase)
                    return $"Wechselstrom freischalten ({_addOnManager.AddOnPrice})";

                return "Wechselstrom freischalten";
            }
        }

        public ICommand OpenImpressumCommand => _openImpressumCommand ??
                                                (_openImpressumCommand = new Command(OpenImpressum_Execute));

        public ICommand StartPurchaseCommand => _startPurchaseCommand ??
                                                              (_startPurchaseCommand =
                                                                  new Command(StartPurchase_Execute));

        private void StartPurchase_Execute(object obj)
        {
            _addOnManager.StartPurchase();
        }

        private async void OpenImpressum_Execute()
        {
            var page = new ImpressumPage();
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        private async void OpenProfileCurrentTable_Execute()
        {
            // The table receives whether single-phase is available, not whether it is currently
            // selected.
            var viewModel = new ProfileCurrentTableViewModel(LayingType, Mode1PhaseAvailable);
            var page = new ProfileCurrentTablePage(viewModel);
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        /// <summary>
        /// Finds two limits and picks a profile that meets both. The voltage-drop limit is the
        /// cross-section at which the drop equals the allowed share of the voltage. The load limit
        /// is the current divided by the accumulation factor. On failure the recommendation is
        /// cleared and an error text is set; on success the error is emptied.
        /// </summary>
        private void Calculate()
        {
            var voltage = Voltage;
            double length = Length;
            double current = Current;
            double cosPhi = CosPhi;
            double voltageLossRelative = VoltageLossRelative;
            var type = LayingType;
            double accumulationFactor = AccumulationFactor;
            bool mode1Phase = Mode1Phase;

            var voltageLoss = voltage * voltageLossRelative;

            // Example, three-phase at 400 V with 3 %: ΔU = 12, and with 16 A, length 50 and cos φ
            // 0.9 this gives √3·16·50·0.9/(56·12) ≈ 1.86, shown as "1.9". Single-phase uses 2 in
            // place of √3.
            double profileForVoltageLoss = mode1Phase
                                            ? 2 * current * length * cosPhi / (KappaCopper * voltageLoss)
                                            : Math.Sqrt(3.0) * current * length * cosPhi / (KappaCopper * voltageLoss);

            ProfileForVoltageLossStr = profileForVoltageLoss.ToString("0.#");

            // With factor 0.8, 16 A becomes 20 A that the chosen profile must carry.
            var currentAccumulated = current / accumulationFactor;

            // The first entry in list order that passes both checks is the result, so the order of
            // Profiles decides which of several fitting profiles is shown.
            foreach (var profileCurrent in type.Profiles)
            {
                // Picks the profile's single- or three-phase current to match the mode.
                double currentForProfile = mode1Phase ? profileCurrent.Current1Phase : profileCurrent.Current3Phase;
                if (currentForProfile < currentAccumulated)
                    continue;
                if (profileCurrent.Profile < profileForVoltageLoss)
                    continue;

                RecommendedProfileStr = profileCurrent.Profile.ToString("0.#");
                CalculationError = string.Empty;
                return;
            }

            // Reached when no entry meets both limits, so no cross-section is recommended.
            RecommendedProfileStr = string.Empty;
            CalculationError = "Für die eingegebenen Parameter konnte kein Querschnitt gefunden werden. " +
                               "Bitte beachte, dass nur Querschnitte bis 300mm² unterstützt werden.";
        }

        /// <summary>
        /// Opens the laying-type picker and applies its choice; a null result keeps the type,
        /// otherwise the setter recalculates and saves.
        /// </summary>
        private async void OpenLayingTypeSelection_Execute()
        {
            var viewModel = new LayingTypeSelectionViewModel();
            var page = new LayingTypeSelectionPage(viewModel);
            await Application.Current.MainPage.Navigation.PushAsync(page);
            var result = await viewModel.SelectedLayingType;
            if (result == null)
                return;

            LayingType = result;
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
