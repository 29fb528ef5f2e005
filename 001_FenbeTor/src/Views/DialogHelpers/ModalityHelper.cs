using System.Windows;

namespace FenbeTor.Views.DialogHelpers
{
    /// <summary>
    /// Shows a modal dialog over the owner window that DialogHelper supplies.
    /// </summary>
    public interface ModalityHelper
    {
        void ShowModal(Window owner);
    }
}
