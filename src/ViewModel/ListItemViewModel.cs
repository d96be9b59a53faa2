/*
 * A list entry with settable text and an image name chosen at random per instance, with about even
 * odds for each of two names. Setting Text or Image does not raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace DORROVO.ViewModel
{
    public class ListItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One Random is shared by all instances instead of one per item.
        /// </summary>
        private static readonly Random _random = new Random();

        public string Text { get; set; }
        public string Image { get; set; } = _random.NextDouble() < 0.5 ? "buendel" : "test";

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
