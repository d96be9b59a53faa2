using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DORROVO.ViewModel;

namespace DORROVO.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayingTypeSelectionPage : ContentPage
    {
        private readonly LayingTypeSelectionViewModel _vm;

        public LayingTypeSelectionPage(LayingTypeSelectionViewModel viewModel)
        {
            _vm = viewModel;
            // The XAML list binds LayingTypes and SelectedItem here, so a tapped entry reaches the
            // view model.
            BindingContext = viewModel;
            InitializeComponent();
        }

        // Popped, by a choice or by the back key: the view model's task is completed either way.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
                _vm.Cancel();
        }
    }
}
