/*
 * Holds what a profile-current table page shows for one laying type: the type, a title built from
 * its name, and the show1Phase flag, all fixed at construction. CalculatorViewModel passes its
 * single-phase availability as that flag.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using DORROVO.Model;
using Xamarin.Forms;

namespace DORROVO.ViewModel
{
    public class ProfileCurrentTableViewModel : INotifyPropertyChanged
    {
        public ProfileCurrentTableViewModel(LayingType layingType, bool show1Phase)
        {
            LayingType = layingType;
            Show1Phase = show1Phase;
        }

        public LayingType LayingType { get; }
        /// <summary>
        /// Computed on each read from the type's Name, so layingType must not be null.
        /// </summary>
        public string Title => "Strombelastbarkeit " + LayingType.Name;
        public bool Show1Phase { get; }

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
