/*
 * Page whose XAML bindings resolve against a new ImpressumViewModel created for each page
 * instance.
 */
using DORROVO.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORROVO.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImpressumPage : ContentPage {
        public ImpressumPage() {
            // Assigned before InitializeComponent, so bindings built from the XAML find their
            // context already set.
            BindingContext=new ImpressumViewModel();
            InitializeComponent();
        }
    }
}
