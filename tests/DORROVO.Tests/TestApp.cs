using System.Globalization;
using System.IO;
using DORROVO.PlatformServices;
using DORROVO.ViewModel;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

// Forms' Application.Current, DependencyService and the properties store are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORROVO.Tests
{
    /// <summary>
    /// Starts the app as stubs/PhoneHost does and reads what the phone would show.
    /// </summary>
    static class TestApp
    {
        public static CalculatorViewModel Start(bool keepSettings = false)
        {
            if (!keepSettings)
                File.Delete(PropertiesStore.FilePath);
            return (CalculatorViewModel)((NavigationPage)Phone.Start().MainPage).CurrentPage.BindingContext;
        }

        public static Page Top => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        public static AddOnManager Store => (AddOnManager)DependencyService.Get<IAddOnManager>();

        public static double Number(string text) => double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
    }
}
