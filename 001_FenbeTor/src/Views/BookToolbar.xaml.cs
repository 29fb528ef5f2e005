/*
 * Code-behind that only loads the toolbar's XAML.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;

namespace FenbeTor.Views
{
	/// <summary>
	/// Interaction logic for BookToolbar.xaml
	/// </summary>
	public partial class BookToolbar : System.Windows.Controls.UserControl
	{
        public BookToolbar()
		{
			this.InitializeComponent();
		}
	}
}
