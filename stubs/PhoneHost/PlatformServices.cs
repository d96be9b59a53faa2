// Stand-in for the Xamarin.Forms platform services of an Android phone: no phone or renderer can
// be had here. Only what Forms and the app call is served; the rest throws.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(PhoneHost.SystemResourcesProvider))]

namespace PhoneHost
{
    public class AndroidPlatformServices : IPlatformServices
    {
        public string RuntimePlatform => Device.Android;

        public bool IsInvokeRequired => false;

        public void BeginInvokeOnMainThread(Action action)
        {
            Phone.MainThread.Post(_ => action(), null);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// The text screen has one font size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }

    /// <summary>
    /// Forms' Application asks for the system's resources; the text screen has none.
    /// </summary>
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
