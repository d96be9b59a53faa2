/*
 * Lets the user pick one entry of LayingType.AllTypes and hands it to the opener through
 * SelectedLayingType. The first selection completes the task and pops the page. Cancel completes
 * it with null when nothing was chosen, and because both use TrySetResult, whichever comes first
 * decides the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Annotations;
using DORROVO.Model;
using Xamarin.Forms;

namespace DORROVO.ViewModel
{
    public class LayingTypeSelectionViewModel : INotifyPropertyChanged
    {
        private LayingType _selectedItem;

        public List<LayingType> LayingTypes { get; } = LayingType.AllTypes;
        public Task<LayingType> SelectedLayingType => _taskCompletionSource.Task;

        public LayingType SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(value, _selectedItem))
                    return;

                _selectedItem = value;
                OnPropertyChanged();
                // A later selection changes SelectedItem but not the task's result, and does not
                // pop the page again.
                if (_taskCompletionSource.TrySetResult(value))
                    Application.Current.MainPage.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Called when the page is left. Without a choice the task completes with null.
        /// </summary>
        public void Cancel()
        {
            _taskCompletionSource.TrySetResult(null);
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Field initializers run before any member is used, so declaring this last is safe for the
        /// members above.
        /// </summary>
        private readonly TaskCompletionSource<LayingType> _taskCompletionSource = new TaskCompletionSource<LayingType>();

        #endregion
    }
}
