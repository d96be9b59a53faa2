/*
 * Each page creates its own CalculatorViewModel and sets it as binding context before the XAML is
 * built.
 */
using DORROVO.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORROVO.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalculatorPage : ContentPage {
        public CalculatorPage() {
            BindingContext = new CalculatorViewModel();
            InitializeComponent();
        }
    }
}
