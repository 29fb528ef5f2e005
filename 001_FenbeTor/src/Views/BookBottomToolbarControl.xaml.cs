using System.Windows.Controls;
using System.Windows.Input;
using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    /// <summary>
    /// Interaction logic for BookBottomToolbarControl.xaml
    /// </summary>
    public partial class BookBottomToolbarControl : UserControl
    {
        public BookBottomToolbarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A drag or a click on the slider scrolls to the chosen page. The slider counts pages
        /// from 1 and the scroll position from 0.
        /// </summary>
        private void PageSlider_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            var vm = (BookReaderBottomToolbarViewModel)this.DataContext;
            vm.ChangeScrollCommand.Execute(this.pageSlider.Value - 1);
        }
    }
}
