/*
 * Hosts a table-of-contents tree and places whatever tree is assigned into its content control.
 */
namespace FenbeTor.Views
{
    /// <summary>
    /// Interaction logic for BookNavigator.xaml
    /// </summary>
    public partial class BookNavigator : System.Windows.Controls.UserControl
    {
        private TOCTree tocTree;

        public BookNavigator()
        {
            this.InitializeComponent();
        }

        public TOCTree TOCTree
        {
            get
            {
                return tocTree;
            }
            set
            {
                tocTree = value;
                // Also clears the displayed content when value is null.
                TOCTreeControl.Content = value;
            }
        }
    }
}
