using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Drawing;
using System.Security;
using Dalrifen.BookEngine;

namespace FenbeTor.Logic
{
    public partial class ACSMBook : BookBase
    {
        /// <summary>
        /// Progress reports of 100 or more are suppressed so that completion is signalled only by
        /// LoadReport.
        /// </summary>
        private const int COMPLETION_PERCENT = 100;

        public delegate void delBookProgressReport(ACSMBook book, int progress);
        private delBookProgressReport m_bookProgressHandler;

        #region Public members
        private readonly string path;
        private readonly Library library;
        #endregion

        #region Private members
        private DRMFulfillmentRequest fulfillmentRequest;
        private bool canceled;
        private BookDescription description;
        private BookError lastError = new BookError();
        #endregion

        /// <summary>
        /// The path may come as a file URL; it is normalised to a local path once here, and later
        /// removal and reads use this form.
        /// </summary>
        public ACSMBook(string path, Library library)
        {
            this.path = ConvertUrlToPath(path);
            this.library = library;
        }

        /// <summary>
        /// A voucher that is an entry of the library; one just added takes its properties from
        /// the voucher's content.
        /// </summary>
        internal ACSMBook(BookDescription description, Library library, bool justAdded)
            : this(description.Url, library)
        {
            this.description = description;
            ((_IBookDescriptionEvents_Event)description).OnPropertiesChange += OnDescriptionPropertyChanged;
            if (justAdded)
                LoadProperties(this.path);
        }

        public override BookDescription Description
        {
            get
            {
                return description;
            }
        }

        public bool IsProtected
        {
            get { return false; }
        }

        public bool IsStandalone
        {
            get
            {
                return (library == null);
            }
        }

        public string BookPath
        {
            get
            {
                return bookPath;
            }
        }

        public override BookError Error
        {
            get { return lastError; }
        }

        public override bool IsOpened
        {
            get { return false; }
        }

        private string bookPath;

        /// <summary>
        /// On success the library entry is replaced by the fulfilled file before the ticket is
        /// deleted and LoadFinish is raised.
        /// </summary>
        public override void Load()
        {
            // FulfillBook returns null on both failure and cancel; the canceled flag tells the two
            // apart.
            bookPath = FulfillBook();
            if (bookPath != null)
            {
                if (library != null)
                    library.ReplaceBook(this, ConvertUrlToPath(bookPath));
                RemoveFile();
                RaiseLoadReport(BookLoadState.Succeeded);
            }
            else
            {
                RaiseLoadReport(canceled ? BookLoadState.Canceled : BookLoadState.Failed);
                // The flag is reset so that a later Load is not reported as cancelled.
                canceled = false;
            }
        }

        public override void Close()
        {
            // do nothing
        }

        public void CancelFulfillment()
        {
            // Set before the request is cancelled, so a Load that the cancel ends reads it. Throws
            // if no fulfilment request has been created yet.
            canceled = true;
            fulfillmentRequest.Cancel();
        }

        /// <summary>
        /// Checks <response> in acsm file to determine
        /// whether this acsm file was received from Joining account
        /// </summary>
        /// <returns>True - acsm is a result of account joining
        ///     False - acsm isn't result of account joining
        ///     null - then xml is bad, or file could not be read
        /// </returns>
        public bool? IsResultOfAccountJoin()
        {
            bool? ret = null;
            // A null read from ReadAcsmFile is passed as an empty string, so an unreadable file
            // still goes through the request.
            using (var request = new DRMCheckJoiningResultRequestClass())
            {
                request.Init(ReadAcsmFile(path) ?? String.Empty);
                DRMRequest requestAsDRMRequest = request as DRMRequest;
                ProcessRequest(requestAsDRMRequest);
                // When the ticket content cannot be read, the result stays null and lastError is
                // left unchanged.
                if (request.ErrorCode != Errors.CANNOT_GET_INFO_FROM_ACSM)
                {
                    ret = !(request.HasErrors);
                    UpdateErrorFromRequest(requestAsDRMRequest);
                }
            }
            return ret;
        }

        /// <summary>
        /// Fulfils the voucher through the DRM server; returns the fulfilled book's URL, or null
        /// when the fulfilment failed or was cancelled.
        /// </summary>
        private string FulfillBook()
        {
            fulfillmentRequest = new DRMFulfillmentRequestClass();
            var events = (_IDRMRequestEvents_Event)fulfillmentRequest;
            events.OnRequestProgress += OnRequestProgress;
            try
            {
                fulfillmentRequest.Init(ReadAcsmFile(path) ?? String.Empty);
                DRMRequest request = fulfillmentRequest as DRMRequest;
                ProcessRequest(request);
                UpdateErrorFromRequest(request);
                return request.HasErrors || canceled ? null : fulfillmentRequest.FulfilledBookUrl;
            }
            finally
            {
                events.OnRequestProgress -= OnRequestProgress;
            }
        }

        public void RemoveFile()
        {
            RemoveAcsmFile();
        }

        #region Public events handlers
        public event delBookProgressReport ProgressReport
        {
            add { m_bookProgressHandler += value; }
            remove { m_bookProgressHandler -= value; }
        }
        #endregion

        #region Private unit methods

        /// <summary>
        /// Returns false on network or image-format failures; any other exception propagates to the
        /// caller.
        /// </summary>
        private bool DownloadAndSetThumbnail(string thumbnailUrl)
        {
            // Explanation: for the membership of ACSMBook in Library
            // we have to provide our Book with some thumbnail.
            // The code below gets it from specified location,
            // sets it to the ACSMBook
            // we use share thumbnail system with the books where we insert our thumbnail
            bool ret = true;
            try
            {
                using (var wc = new WebClient())
                {
                    using (var stream = wc.OpenRead(thumbnailUrl))
                    {
                        // Only a successful SetThumbnail makes this return true; a null stream
                        // leaves the result true.
                        if (stream != null)
                        {
                            using (var bitmap = new Bitmap(stream))
                            {
                                ret = SetThumbnail(bitmap);
                            }
                        }
                    }
                }
            }
            catch (WebException)
            {
                ret = false;
            }
            catch (ArgumentException)
            {
                ret = false;
            }
            return ret;
        }
        private void LoadProperties(string acsmFilePath)
        {
            // all wrong operations end here
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(acsmFilePath);
                XmlElement docElem = doc.DocumentElement;
                // Missing sections throw so that the single catch below ends parsing without
                // touching the remaining fields.
                XmlElement resourceItemInfo = TryGetXMLNode(docElem, "resourceItemInfo");
                if (resourceItemInfo == null)
                    throw new XmlException("Fake exception");
                XmlElement metadata = TryGetXMLNode(resourceItemInfo, "metadata");
                if (metadata == null)
                    throw new XmlException("Fake exception");
                // try to get new Metadata item
                description.Author = GetXMLValue(metadata, "dc:creator", description.Author);
                description.Title = GetXMLValue(metadata, "dc:title", description.Title);
                description.Description = GetXMLValue(metadata, "dc:description", description.Description);
                description.Publisher = GetXMLValue(metadata, "dc:publisher", description.Publisher);
                description.CreationDate = GetXMLValue(metadata, "dc:date", description.CreationDate);
                description.Language = GetXMLValue(metadata, "dc:language", description.Language);
                string thumbnailUrl = GetXMLValue(metadata, "thumbnailURL", String.Empty);
                // the derived class can save thumbnail to the Book
                if (!String.IsNullOrEmpty(thumbnailUrl) && DownloadAndSetThumbnail(thumbnailUrl))
                    RaiseThumbnailChanged();
            }
            catch (XmlException)
            {
                // just ignore wrong Acsm content
            }
            catch (FileNotFoundException)
            {
                // just ignore
            }
            catch (SecurityException)
            {
                // just ignore
            }
            catch (DirectoryNotFoundException)
            {
                // just ignore
            }
        }

        private string ConvertUrlToPath(string url)
        {
            // replaces file:///C:/Some%20folder/test%2000.acsm
            //	  to C:\Some folder\test 00.acsm
            string ret = url;
            try
            {
                // Input that is not a valid URI is returned unchanged, so plain local paths pass
                // through.
                Uri uri = new Uri(url);
                ret = uri.LocalPath;
            }
            catch (UriFormatException)
            {
                // do nothing, just return source url
            }
            return ret;
        }

        private XmlElement TryGetXMLNode(XmlElement parent, string childName)
        {
            // The search covers all descendants, not only direct children, and the first match
            // wins.
            XmlNodeList nodeList = parent.GetElementsByTagName(childName);
            return (nodeList.Count != 0) ? (XmlElement)nodeList[0] : null;
        }

        private string GetXMLValue(XmlElement parent, string childName, string defValue)
        {
            XmlNodeList elemList = parent.GetElementsByTagName(childName);
            return (elemList.Count > 0) ? elemList[0].InnerText : defValue;
        }

        private void OnRequestProgress(ProgressInfoType infoType, double progress)
        {
            if (infoType == ProgressInfoType.Downloading)
            {
                // Engine progress is a fraction; for example 0.456 becomes 45 because the cast
                // truncates.
                int actualProgress = (int)(progress * 100);
                var handler = m_bookProgressHandler;
                if (handler != null && actualProgress < COMPLETION_PERCENT)
                    handler(this, actualProgress);
            }
        }

        /// <summary>
        /// Returns null when the file is missing or inaccessible; other IO errors still propagate.
        /// </summary>
        private string ReadAcsmFile(string filePath)
        {
            string ret = null;
            try
            {
                ret = File.ReadAllText(filePath);
            }
            catch (FileNotFoundException)
            {
                // do nothing
            }
            catch (UnauthorizedAccessException)
            {
                // do nothing
            }
            catch (DirectoryNotFoundException)
            {
                // do nothing
            }
            return ret;
        }

        /// <summary>
        /// Removes acsm file silently
        /// </summary>
        private void RemoveAcsmFile()
        {
            try
            {
                File.Delete(path);
            }
            catch (FileNotFoundException)
            {
                // do nothing
            }
            catch (UnauthorizedAccessException)
            {
                // do nothing
            }
            catch (DirectoryNotFoundException)
            {
                // do nothing
            }
        }
        #endregion

        private void ProcessRequest(DRMRequest request)
        {
            // Synchronous mode makes ProcessRequests return only after the request has finished,
            // so its error fields can be read right after.
            request.Synchronous = true;
            DRMScheduler scheduler = new Engine().DRMScheduler;
            scheduler.ScheduleRequest(request);
            scheduler.ProcessRequests();
        }

        private void UpdateErrorFromRequest(DRMRequest request)
        {
            // Error parameters hold the ticket path only on failure; with an empty string
            // BookError ends up with one empty parameter.
            lastError = new BookError(
                    request.ErrorCode,
                    request.HasErrors ? ErrorSeverity.Error : ErrorSeverity.Warning,
                    request.HasErrors ? path : String.Empty);
        }

        private void OnDescriptionPropertyChanged(BookDescription description)
        {
            RaisePropertiesChanged();
        }
    }
}
