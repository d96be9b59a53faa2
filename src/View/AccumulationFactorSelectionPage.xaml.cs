using DORROVO.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORROVO.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccumulationFactorSelectionPage : ContentPage {
        readonly AccumulationFactorSelectionViewModel _vm;
        
        public AccumulationFactorSelectionPage(AccumulationFactorSelectionViewModel vm) {
            _vm = vm;
            // Set before InitializeComponent so the ItemsSource and SelectedItem bindings resolve
            // against vm as they are created.
            BindingContext = vm;
            InitializeComponent();
        }

        // Popped, by a choice or by the back key: the view model's task is completed either way.
        protected override void OnParentSet() {
            base.OnParentSet();
            if (Parent == null)
                _vm.Cancel();
        }
    }
}
