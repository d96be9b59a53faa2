// Stand-in for the store's billing: no store can be had here. It answers unpaid, and no purchase
// completes; only a test's own call to SetBought changes that.
using System;
using DORROVO.PlatformServices;
using Xamarin.Forms;

namespace PhoneHost
{
    public class AddOnManager : IAddOnManager
    {
        public AddOnManager()
        {
            // Connecting to the store: it answers later, on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CanPurchase = true;
                Update?.Invoke(this, EventArgs.Empty);
            });
        }

        public event EventHandler Update;

        public bool AddOnsAvailable { get; private set; }
        public bool CanPurchase { get; private set; }
        public string AddOnPrice => "1,99 €";

        public void StartPurchase()
        {
            Console.WriteLine("Store: the purchase was not completed.");
            Update?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// For tests only: the store reports the add-on bought, or lost again.
        /// </summary>
        public void SetBought(bool bought)
        {
            AddOnsAvailable = bought;
            Update?.Invoke(this, EventArgs.Empty);
        }
    }
}
