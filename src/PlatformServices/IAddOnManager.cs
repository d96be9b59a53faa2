using System;

namespace DORROVO.PlatformServices
{
    /// <summary>
    /// The store's add-on (single-phase mode), implemented by the platform code.
    /// </summary>
    public interface IAddOnManager
    {
        /// <summary>
        /// Raised when the store connects or the add-on state changes.
        /// </summary>
        event EventHandler Update;

        bool AddOnsAvailable { get; }
        bool CanPurchase { get; }
        string AddOnPrice { get; }
        void StartPurchase();
    }
}
