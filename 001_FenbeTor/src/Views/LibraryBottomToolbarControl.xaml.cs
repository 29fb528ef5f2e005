/*
 * Code-behind for the bottom toolbar, which sends hyperlink clicks through the view model instead
 * of the hyperlink's own navigation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    /// <summary>
    /// Interaction logic for LibraryBottomToolbarControl.xaml
    /// </summary>
    public partial class LibraryBottomToolbarControl : UserControl
    {
        public LibraryBottomToolbarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects a LibraryBottomToolbarViewModel as DataContext and a Hyperlink as sender, and
        /// marks the event handled so it goes no further.
        /// </summary>
        private void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            var vm = (LibraryBottomToolbarViewModel)this.DataContext;
            vm.NavigateToUrlCommand.Execute(((Hyperlink)sender).NavigateUri.ToString());
            e.Handled = true;
        }
    }
}
