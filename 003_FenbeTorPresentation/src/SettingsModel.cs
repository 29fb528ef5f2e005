using System;
using System.Xml.Serialization;

namespace FenbeTor.Presentation
{
    /// <summary>
    /// Settings model.
    /// </summary>
    [Serializable]
    [XmlType("Settings")]
    public class SettingsModel
    {
        /// <summary>
        /// Base URL of book store.
        /// </summary>
        public string BookStoreUrl;
    }
}
