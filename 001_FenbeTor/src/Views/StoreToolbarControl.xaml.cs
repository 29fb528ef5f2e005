/*
 * Code-behind for the store toolbar, whose only logic is a write-only switch for the library
 * button.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenbeTor.Views
{
    /// <summary>
    /// Interaction logic for StoreToolbarControl.xaml
    /// </summary>
    public partial class StoreToolbarControl : UserControl
    {
        public StoreToolbarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the button's layout space stays reserved.
        /// </summary>
        public bool ShowLibViewButton
        {
            set { GotoLibButton.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }
    }
}
