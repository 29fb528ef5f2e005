/*
 * Code-behind for the side toolbar: once the control has loaded, it sets its DataContext to null
 * and back to the same object, which makes its bindings re-evaluate against it.
 */
using FenbeTor.Presentation;

namespace FenbeTor.Views
{
    /// <summary>
    /// Interaction logic for BookSideToolbar.xaml
    /// </summary>
    public partial class BookSideToolbar
    {
        public BookSideToolbar()
        {
            InitializeComponent();
            Loaded += delegate
            {
                var dataContext = DataContext;
                DataContext = null;
                DataContext = dataContext;
            };
        }
    }
}
