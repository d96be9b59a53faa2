using DORROVO.View;
using Xamarin.Forms;

namespace DORROVO
{
    /// <summary>
    /// The start: the platform code creates App and shows its MainPage. The view models push
    /// every other page on this navigation stack.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new CalculatorPage());
        }
    }
}
