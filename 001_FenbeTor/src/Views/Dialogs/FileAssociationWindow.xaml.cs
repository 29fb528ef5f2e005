/*
 * Lets the user choose whether the application is the default program for pdf, epub and acsm
 * files. Each check box is set from its FileAssociation when the window initializes, and its Tag
 * keeps that starting state. On save only boxes whose state changed register or unregister their
 * association, and the window closes.
 */
using FenbeTor.Presentation.Associations;
using System.Windows;

namespace FenbeTor.Views.Dialogs
{
    public partial class FileAssociationWindow
    {
        private readonly FileAssociation pdfAssociation;
        private readonly FileAssociation epubAssociation;
        private readonly FileAssociation acsmAssociation;

        /// <summary>
        /// The associations are created before InitializeComponent, since OnInitialized reads them.
        /// </summary>
        public FileAssociationWindow()
        {
            pdfAssociation = new FileAssociation("pdf");
            epubAssociation = new FileAssociation("epub");
            acsmAssociation = new FileAssociation("acsm");
            this.InitializeComponent();
        }

        private void saveButton_Clicked(object sender, RoutedEventArgs e)
        {
            pdfCheckBox.Tag = SetState(pdfCheckBox, pdfAssociation, (bool) pdfCheckBox.Tag);
            epubCheckBox.Tag = SetState(epubCheckBox, epubAssociation, (bool) epubCheckBox.Tag);
            acsmCheckBox.Tag = SetState(acsmCheckBox, acsmAssociation, (bool)acsmCheckBox.Tag);
            Close();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            GetState(pdfCheckBox, pdfAssociation);
            GetState(epubCheckBox, epubAssociation);
            GetState(acsmCheckBox, acsmAssociation);
        }

        private void GetState(System.Windows.Controls.CheckBox checkBox, FileAssociation fileAssociation)
        {
            checkBox.IsChecked = fileAssociation.IsDefaultProgram;
            checkBox.Tag = checkBox.IsChecked;
        }

        private bool SetState(System.Windows.Controls.CheckBox checkBox, FileAssociation fileAssociation, bool previous)
        {
            // An unchanged, determinate box calls neither Register nor Unregister. An
            // indeterminate box never matches previous, so it unregisters and returns false. For
            // example, a box that started true and is now unchecked unregisters and returns false.
            if (checkBox.IsChecked == previous && checkBox.IsChecked.HasValue) return previous;

            if (checkBox.IsChecked == true) fileAssociation.Register();
            else fileAssociation.Unregister();

            switch (checkBox.IsChecked)
            {
                case false:
                    return false;
                case true:
                    return true;
                default:
                    return false;
            }
        }
    }
}
