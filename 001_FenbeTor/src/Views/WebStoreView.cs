using System;
using System.Net;
using System.Windows.Navigation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Views
{
    /// <summary>
    /// The web store: the in-app browser opened on the store's home page. Every link is first
    /// offered to the store as a download; only what the store does not take as a book is shown.
    /// </summary>
    public class WebStoreView : InternalBrowserControl, IWebStoreView
    {
        private readonly IWebStore webStore;

        public WebStoreView(INavigationProvider mainWindow, IWebStore webStore)
            : base(mainWindow)
        {
            this.webStore = webStore;
            this.Frame.Navigating += this.OnNavigating;
        }

        /// <summary>
        /// Opens the store's home page.
        /// </summary>
        public void OpenHomePage()
        {
            this.Url = this.webStore.HomePage;
            this.TryNavigateToCurrent();
        }

        #region IWebStoreView

        public bool CanGoBack
        {
            get { return this.Frame.CanGoBack; }
        }

        public void GoBack()
        {
            this.Frame.GoBack();
        }

        public void Stop()
        {
            this.Frame.StopLoading();
        }

        #endregion

        /// <summary>
        /// An http(s) link is first offered to the store; one the store takes as a download is not
        /// shown, whether or not the download starts. A link that cannot be reached makes the store
        /// throw a WebException, which is caught here so the browser goes on and shows the failure.
        /// </summary>
        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri == null || !e.Uri.Scheme.StartsWith(Uri.UriSchemeHttp))
            {
                return;
            }

            try
            {
                e.Cancel = this.webStore.DownloadAttempt(e.Uri.AbsoluteUri) != DownloadAttemptResult.UnsupportedType;
            }
            catch (WebException)
            {
            }
        }
    }
}
