using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.Text;
using System.Timers;

namespace FenbeTor.Logic
{
    /// <summary>
    /// provides the connectivity to the list of vendor Ids available in ADE
    /// </summary>
    internal sealed class VendorIdListProvider
    {
        static readonly string defaultServerUri = "http://adeactivate.adobe.com/adept/AuthenticationServiceInfo";
        System.Timers.Timer timer;
        bool loaded;

        /// <summary>
        /// Fetches the list from the given server, or from the default one when none is given.
        /// </summary>
        public VendorIdListProvider(string serverUri)
        {
            timer = new System.Timers.Timer()
            {
                Enabled = false, Interval = 60000, AutoReset = false
            };

            try
            {
                WebClient client = new WebClient();

                // The one-minute timer starts only after the request is issued, and AutoReset is
                // false, so it fires at most once; cancelling a request that already completed has
                // no further effect.
                timer.Elapsed += (object sender, ElapsedEventArgs args) =>
                {
                    //timer when connectivity is not available, or server is not responding
                    client.CancelAsync();
                };

                client.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs args) =>
                {
                    // A cancelled or failed download leaves VendorIdList null and raises no event,
                    // so consumers must handle a null list.
                    if (args.Error == null && !args.Cancelled && args.Result != null)
                    {
                        loaded = Parse(args.Result);
                        RaiseVendorIdListChanged();
                    }
                    //Don't need to respond to errors.
                    //When not available, the default behavior will be invoked
                };

                client.DownloadDataAsync(new Uri(string.IsNullOrEmpty(serverUri) ? defaultServerUri : serverUri));
                timer.Enabled = true;
            }
            catch (UriFormatException)
            {
                // Default path if we only need to respond to the standard Adept method.
            }
        }

        public event VendorIdListChanged VendorIdListChanged;

        public IList<VendorInfo> VendorIdList { get; private set; }

        public bool Loaded { get { return loaded; } }



        bool Parse(byte[] data)
        {
            string dataString = Encoding.UTF8.GetString(data);

            List<VendorInfo> list = new List<VendorInfo>();
            bool success = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the XML
                // loads.
                doc.XmlResolver = null;
                doc.LoadXml(dataString);
                XmlNodeList elements = doc.GetElementsByTagName("signInMethod");

                // An element without a "method" attribute throws NullReferenceException, which the
                // XmlException handler does not catch.
                foreach(XmlNode node in elements)
                    list.Add(new VendorInfo{
                        Method = node.Attributes["method"].Value,
                        Name = node.InnerText
                    });

            }
            catch (XmlException)
            {
                // Malformed XML still replaces VendorIdList, holding whatever entries were read
                // before the error, and the change event is still raised with Loaded false.
                success = false;
            }
            VendorIdList = list;
            return success;
        }
            
        void RaiseVendorIdListChanged()
        {
            // Copy to a local first if handlers can unsubscribe from another thread, since the
            // download completes on a thread-pool thread.
            if (VendorIdListChanged != null)
                VendorIdListChanged();
        }
    }
}
