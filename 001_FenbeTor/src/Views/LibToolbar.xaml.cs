/*
 * Code-behind for a toolbar user control; its constructor just loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenbeTor.Views
{
    /// <summary>
    /// LibToolbar.xaml 的交互逻辑
    /// </summary>
    public partial class LibToolbar : UserControl
    {
        public LibToolbar()
        {
            // Generated from the XAML; skipping it leaves the control with no content.
            this.InitializeComponent();
        }
    }
}
