// Stands in for the native book engine: the signed-in DRM account.
using System;
using System.IO;
using System.Xml.Linq;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// The account the device is signed in with; kept in Activation.xml in the library folder, so
    /// it lasts across runs. Next and Reset (the providers of several credentials) throw
    /// NotSupportedException.
    /// </summary>
    public class DRMActivationClass : IDRMActivation, DRMActivation, IDisposable
    {
        private const string FileName = "Activation.xml";

        public bool IsValid
        {
            get { return UserName.Length > 0; }
        }

        public string UserName { get; private set; } = string.Empty;

        public void Next()
        {
            throw new NotSupportedException();
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Takes the account that the library folder keeps, if any.
        /// </summary>
        internal void Load()
        {
            string file = Path.Combine(EngineState.LibraryFolder, FileName);
            UserName = File.Exists(file) ? (string)XDocument.Load(file).Root.Attribute("User") : string.Empty;
        }

        internal void SignIn(string user)
        {
            UserName = user;
            new XDocument(new XElement("Activation", new XAttribute("User", user))).Save(Path.Combine(EngineState.LibraryFolder, FileName));
        }

        internal void SignOut()
        {
            UserName = string.Empty;
            File.Delete(Path.Combine(EngineState.LibraryFolder, FileName));
        }
    }
}
