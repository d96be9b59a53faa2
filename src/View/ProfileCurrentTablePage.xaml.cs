/*
 * Code-behind for a compiled XAML page whose bindings resolve against the view model its caller
 * passes in.
 */
using DORROVO.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORROVO.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileCurrentTablePage : ContentPage
    {
        private readonly ProfileCurrentTableViewModel _vm;

        public ProfileCurrentTablePage(ProfileCurrentTableViewModel vm)
        {
            this._vm = vm;
            // Set before InitializeComponent, so the XAML elements inherit this view model as
            // their binding context.
            this.BindingContext = vm;

            InitializeComponent();
        }
    }
}
