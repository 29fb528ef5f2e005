/*
 * Code-behind that loads the splash window's XAML-defined content.
 */
namespace FenbeTor.Views {
    public partial class SplashScreen {
        public SplashScreen() {
            InitializeComponent();
        }
    }
}
