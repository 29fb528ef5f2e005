/*
 * Hosts a ModalityHelper inside a WPF window. Show opens the window modally over owner. Once the
 * window loads, the helper's ShowModal runs with it as parent; the window then closes itself and
 * the owner is reactivated.
 */
using System.Windows;

namespace FenbeTor.Views.DialogHelpers
{
    public partial class DialogHelper
    {
        private readonly ModalityHelper modalityHelper;

        private DialogHelper(ModalityHelper modalityHelper)
        {
            InitializeComponent();
            this.modalityHelper = modalityHelper;
        }

        public static void Show(Window owner, ModalityHelper modalityHelper)
        {
            var window = new DialogHelper(modalityHelper);
            if (owner.IsLoaded)
            {
                window.Owner = owner;
            }
            window.FlowDirection = owner.FlowDirection;
            // Blocks until OnLoaded has run the helper and closed this window.
            window.ShowDialog();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            modalityHelper.ShowModal(this);
            Close();
            // Owner is not set when the owner window was not loaded yet.
            Owner?.Activate();
        }
    }
}
