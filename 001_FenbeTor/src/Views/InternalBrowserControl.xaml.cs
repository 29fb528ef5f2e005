/*
 * Hosts a Frame-based internal browser page that navigates to an absolute Url and shows the loaded
 * document's title as PageTitle, with a toolbar bound to the page itself. After every frame
 * navigation, reflection attaches BrowserNavigatedHandler to the new content's own Navigated
 * event, and that handler reads the content's Document title and raises PropertyChanged. Each time
 * the page becomes visible, a flag makes the next navigation clear the frame's history. Back walks
 * the frame's own history first and hands over to the main window once the frame cannot go back.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenbeTor.Extensions;
using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    public partial class InternalBrowserControl : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only for "PageTitle", from BrowserNavigatedHandler; setting Url raises nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// Filled from the "title" property of the hosted content's Document; becomes empty when
        /// that property is missing or not a string, and keeps its old value when Document is null.
        /// </summary>
        public string PageTitle { get; private set; }

        /// <summary>
        /// Must hold an absolute URI string before TryNavigateToCurrent is called.
        /// </summary>
        public string Url { get; set; }

        #endregion

        private RelayCommand goBackCommand;
        private RelayCommand gotoLibViewCommand;

        /// <summary>
        /// Supplies the library-view command and the fallback back navigation used when the frame
        /// has no back entry.
        /// </summary>
        private readonly INavigationProvider mainWindow;

        /// <summary>
        /// Set when the page turns visible and consumed by the next frame navigation, so history
        /// from an earlier visit is dropped only once a new page has loaded.
        /// </summary>
        private bool clearHistoryNeeded;

        public InternalBrowserControl(INavigationProvider mainWindow)
        {
            InitializeComponent();
            this.mainWindow = mainWindow;
            // Toolbar bindings such as the title and the commands resolve against this page rather
            // than an inherited data context.
            Toolbar.DataContext = this;

            Frame.Navigated += (sender, args) =>
            {
                if (clearHistoryNeeded)
                    ClearHistory();

                // The content type is only known at run time, so its Navigated event is looked up
                // by name; content without such an event gets no title tracking.
                Type t = Frame.Content.GetType();
                EventInfo eventInfo = t.GetEvent("Navigated");

                if (eventInfo == null)
                    return;

                // Binds the private BrowserNavigatedHandler to this instance using the event's own
                // delegate type, so its (object, EventArgs) signature must stay compatible with
                // that type.
                Delegate d = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, GetType()
                    .GetMethod("BrowserNavigatedHandler", BindingFlags.NonPublic | BindingFlags.Instance));

                eventInfo.AddEventHandler(Frame.Content, d);
            };

            IsVisibleChanged += (sender, args) =>
            {
                // Only a change to visible sets the flag; hiding the page leaves it unchanged.
                if ((bool)args.NewValue)
                    clearHistoryNeeded = true;
            };
        }

        /// <summary>
        /// Turns a null or malformed Url into false instead of an exception; for example
        /// "example.org/page" has no scheme, fails as an absolute URI and returns false. Otherwise
        /// it returns what Frame.Navigate returns.
        /// </summary>
        public bool TryNavigateToCurrent()
        {
            bool result = true;

            try
            {
                result = Frame.Navigate(new Uri(Url, UriKind.Absolute));
            }
            catch (ArgumentNullException)
            {
                result = false;
            }
            catch (UriFormatException)
            {
                result = false;
            }

            return result;
        }

        #region Command Handling

        public ICommand GoBackCommand
        {
            // Created on first access and then cached, so every binding gets the same instance.
            get { return goBackCommand ?? (goBackCommand = new RelayCommand((a) => GoBack())); }
        }

        public ICommand GotoLibViewCommand
        {
            get
            {
                return gotoLibViewCommand ??
                    (gotoLibViewCommand = new RelayCommand((a) => mainWindow.GotoLibraryViewCommand.Execute(null), (a) => true));
            }
        }

        #endregion

        private void GoBack()
        {
            if (Frame.CanGoBack)
            {
                Frame.GoBack();
            }
            else
            {
                mainWindow.GoBack();
            }
        }

        private void ClearHistory()
        {
            clearHistoryNeeded = false;
            Frame.ClearHistory();
        }

        // This method is used dynamically
        // ReSharper disable once UnusedMember.Local
        private void BrowserNavigatedHandler(object sender, EventArgs args)
        {
            // Content without a public Document property leaves PageTitle unchanged and raises no
            // notification.
            PropertyInfo documentProperty = sender.GetType().GetProperty("Document");
            
            if (documentProperty == null)
            {
                return;
            }

            object document = documentProperty.GetValue(Frame.Content, null);

            if (document != null)
            {
                PropertyInfo titleProperty = document.GetType().GetProperty("title");
                PageTitle = titleProperty?.GetValue(document, null) as string ?? string.Empty;
            }

            // The notification is raised even when Document was null and the title did not change.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("PageTitle"));
            }
        }
    }
}
