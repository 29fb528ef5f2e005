/*
 * Fills the About window with the localized application and company names, followed by the
 * assembly version shortened to three parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using FenbeTor.Localization;

namespace FenbeTor.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog ()
        {
            InitializeComponent ();

            appName.Text = string.Format ("{0} {1}", Localizer.GetTranslation("app_name"), Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
            Vendor.Text = string.Format ("{0}", Localizer.GetTranslation("company_name"));            
        }
    }
}
