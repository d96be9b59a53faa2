/*
 * Supplies an information page's fixed texts: a disclaimer and a version string built once from
 * Xamarin.Essentials VersionTracking. Nothing changes after construction, and nothing in this
 * class calls OnPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Xamarin.Essentials;

namespace DORROVO.ViewModel
{
    public class ImpressumViewModel : INotifyPropertyChanged
    {
        public string VersionString { get; }

        public string Disclaimer => "Diese App ist ein Hilfsmittel zur Berechnung von Mindestleitungsquerschnitten für Drehstrom und Wechselstrom. Für fehlerhafte Anwendung oder Rechenfehler und daraus entstehende Schäden wird keine Verantwortung oder Haftung übernommen!";

        public ImpressumViewModel()
        {
            string version = VersionTracking.CurrentVersion;
            string build = VersionTracking.CurrentBuild;
            // Joined as the version followed by the build in parentheses.
            VersionString = version + " (" + build + ")";
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
