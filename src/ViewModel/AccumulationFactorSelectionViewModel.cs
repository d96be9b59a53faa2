/*
 * Runs a drill-down picker that yields one accumulation factor to whoever awaits
 * SelectedAccumulationFactor. Each page level gets its own instance over one list of definitions.
 * Tapping an entry that has a factor completes the task and pops the page. Tapping a group pushes
 * a child instance over the group's sub-list and waits for that child's task. A factor from the
 * child is passed up and this level pops too, while a null from the child clears the selection
 * instead. Each instance's task completes at most once, with a factor or, through Cancel, with
 * null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Annotations;
using DORROVO.Model;
using DORROVO.View;
using Xamarin.Forms;

namespace DORROVO.ViewModel
{
    public class AccumulationFactorSelectionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The list is kept by reference, not copied; top-level callers pass the static
        /// DefaultDefinitions, so every top-level picker works on the same list objects.
        /// </summary>
        public AccumulationFactorSelectionViewModel(List<AccumulationDefinition> accumulationDefinitions)
        {
            AccumulationDefinitions = accumulationDefinitions;
        }

        public List<AccumulationDefinition> AccumulationDefinitions { get; }

        private AccumulationDefinition _selectedItem;

        public AccumulationDefinition SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Re-selecting the current item is ignored, so tapping it again neither completes
                // nor navigates. A group is cleared when its sub-page is left without a choice, so
                // it can be tapped again.
                if (Equals(value, _selectedItem))
                    return;

                _selectedItem = value;
                OnPropertyChanged();

                if (value == null)
                    return;

                // An entry whose Factor is null is treated as a group and its SubDefinitions are
                // opened; with a value, e.g. 0.8, that value itself is the result.
                if (value.Factor is double factor)
                {
                    // TrySetResult is used so that a second selection after completion does not
                    // throw, and only the first closes the page.
                    if (_taskCompletionSource.TrySetResult(factor))
                        Application.Current.MainPage.Navigation.PopAsync();
                }
                else
                {
                    // ShowSubDefinitions is async void, so the setter returns at once and
                    // SelectedItem stays on the group until the child page reports back.
                    ShowSubDefinitions(value.SubDefinitions);
                }
            }
        }

        /// <summary>
        /// Pushes a child picker for the group and waits for the child's task. When a factor is
        /// chosen there, the child pops its own page and this method then pops this level's page,
        /// so each nesting level unwinds in turn. A null from the child means it was left without a
        /// choice; clearing SelectedItem lets the group be tapped again.
        /// </summary>
        private async void ShowSubDefinitions(List<AccumulationDefinition> subDefinitions)
        {
            var viewModel = new AccumulationFactorSelectionViewModel(subDefinitions);
            var page = new AccumulationFactorSelectionPage(viewModel);
            await Application.Current.MainPage.Navigation.PushAsync(page);
            var result = await viewModel.SelectedAccumulationFactor;
            if (result == null)
            {
                // Null passes the equality check in the setter, raises PropertyChanged and returns
                // before any navigation.
                SelectedItem = null;
                return;
            }
            // The child's factor is passed up unchanged, so the outermost awaiter receives the
            // leaf value however deeply it was nested.
            _taskCompletionSource.TrySetResult(result);
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// The first of a leaf selection, a child's factor or Cancel's null decides the result;
        /// later TrySetResult calls return false and change nothing.
        /// </summary>
        private readonly TaskCompletionSource<double?> _taskCompletionSource = new TaskCompletionSource<double?>();
        /// <summary>
        /// Awaited by the opener: a double is the chosen factor, and null means the page was left
        /// without one.
        /// </summary>
        public Task<double?> SelectedAccumulationFactor => _taskCompletionSource.Task;

        /// <summary>
        /// Called when the page is left. Without a choice the task completes with null.
        /// </summary>
        public void Cancel()
        {
            // If a factor was already set, this returns false and leaves that factor in place.
            _taskCompletionSource.TrySetResult(null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Top-level tree with one leaf of factor 1.0 and six groups, each group's leaves labelled
        /// with a count of Stromkreise. Leaf factors end up in CalculatorViewModel, which divides
        /// the current by them; picking 0.8 turns 16 A into 20 A that the profile must carry.
        /// Because the tree is static, the same list objects back every picker built from it.
        /// </summary>
        public static List<AccumulationDefinition> DefaultDefinitions { get; } = new List<AccumulationDefinition>()
        {
            new AccumulationDefinition("Standard", null, 1.0),
            new AccumulationDefinition("gebündelt auf Wand, Boden, Rohr oder Kanal", "acc_buendel", new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 1.0),
                new AccumulationDefinition("2 Stromkreise", null, 0.8),
                new AccumulationDefinition("3 Stromkreise", null, 0.70),
                new AccumulationDefinition("4 Stromkreise", null, 0.65),
                new AccumulationDefinition("5 Stromkreise", null, 0.60),
                new AccumulationDefinition("7 Stromkreise", null, 0.54),
                new AccumulationDefinition("9 Stromkreise", null, 0.50),
                new AccumulationDefinition("12 Stromkreise", null, 0.45),
                new AccumulationDefinition("16 Stromkreise", null, 0.41),
                new AccumulationDefinition("20 Stromkreise", null, 0.38)
            }),
            new AccumulationDefinition("einlagig auf Wand oder Fußboden", "acc_wand" , new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 1.0),
                new AccumulationDefinition("2 Stromkreise", null, 0.85),
                new AccumulationDefinition("3 Stromkreise", null, 0.79),
                new AccumulationDefinition("4 Stromkreise", null, 0.75),
                new AccumulationDefinition("5 Stromkreise", null, 0.73),
                new AccumulationDefinition("7 Stromkreise", null, 0.72),
                new AccumulationDefinition("9 Stromkreise", null, 0.70),
                new AccumulationDefinition("12 Stromkreise", null, 0.70),
                new AccumulationDefinition("16 Stromkreise", null, 0.70),
                new AccumulationDefinition("20 Stromkreise", null, 0.70)
            }),
            new AccumulationDefinition("einlagig auf Wand, mit Zwischenraum", "acc_wand_abstand" , new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 1.0),
                new AccumulationDefinition("2 Stromkreise", null, 0.94),
                new AccumulationDefinition("3 Stromkreise", null, 0.90),
                new AccumulationDefinition("4 Stromkreise", null, 0.90),
                new AccumulationDefinition("5 Stromkreise", null, 0.90),
                new AccumulationDefinition("7 Stromkreise", null, 0.90),
                new AccumulationDefinition("9 Stromkreise", null, 0.90),
                new AccumulationDefinition("12 Stromkreise", null, 0.90),
                new AccumulationDefinition("16 Stromkreise", null, 0.90),
                new AccumulationDefinition("20 Stromkreise", null, 0.90)
            }),
            new AccumulationDefinition("einlagig unter der Decke mit Berührung", "acc_decke" , new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 0.95),
                new AccumulationDefinition("2 Stromkreise", null, 0.81),
                new AccumulationDefinition("3 Stromkreise", null, 0.72),
                new AccumulationDefinition("4 Stromkreise", null, 0.68),
                new AccumulationDefinition("5 Stromkreise", null, 0.66),
                new AccumulationDefinition("7 Stromkreise", null, 0.63),
                new AccumulationDefinition("9 Stromkreise", null, 0.61),
                new AccumulationDefinition("12 Stromkreise", null, 0.61),
                new AccumulationDefinition("16 Stromkreise", null, 0.61),
                new AccumulationDefinition("20 Stromkreise", null, 0.61)
            }),
            new AccumulationDefinition("ungelochte Kabelrinne, einlagig, mit Berührung", "acc_wanne" , new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 0.97),
                new AccumulationDefinition("2 Stromkreise", null, 0.84),
                new AccumulationDefinition("3 Stromkreise", null, 0.78),
                new AccumulationDefinition("4 Stromkreise", null, 0.75),
                new AccumulationDefinition("9 Stromkreise", null, 0.68)
            }),
            new AccumulationDefinition("gelochte Kabelrinne, mit Berührung", "acc_wanne_gelocht" , new List<AccumulationDefinition>()
            {
                new AccumulationDefinition("1 Stromkreis", null, 1.0),
                new AccumulationDefinition("2 Stromkreise", null, 0.88),
                new AccumulationDefinition("3 Stromkreise", null, 0.82),
                new AccumulationDefinition("4 Stromkreise", null, 0.79),
                new AccumulationDefinition("9 Stromkreise", null, 0.73)
            })
        };
    }
}
