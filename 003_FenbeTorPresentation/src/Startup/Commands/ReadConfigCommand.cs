using System.Xml;
using System.Xml.Serialization;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.Presentation.Startup.Commands
{
    /// <summary>
    /// Represents command that is intended to read the configuration file.
    /// </summary>
    internal class ReadConfigCommand : StartupCommand
    {
        private readonly string configFilePath;
        private IAppConfiguration appConfig;
        private SettingsModel settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadConfigCommand"/> class.
        /// </summary>
        /// <param name="configFilePath">Config file path.</param>
        /// <param name="appConfig">Application default configuration.</param>
        public ReadConfigCommand(string configFilePath, IAppConfiguration appConfig)
            : base(StartupAction.ReadConfig, StartupCommandType.Installation)
        {
            this.configFilePath = configFilePath;
            this.appConfig = appConfig;
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public override void Execute()
        {
            // Any failure, such as a missing or malformed file, is swallowed and leaves the
            // configuration unchanged.
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(SettingsModel));
                using (XmlTextReader reader = new XmlTextReader(this.configFilePath))
                {
                    // External entities and DTDs are not resolved while the file is read.
                    reader.XmlResolver = null;
                    // A document whose root does not match the Settings type is skipped without
                    // error.
                    if (ser.CanDeserialize(reader))
                    {
                        settings = (SettingsModel)ser.Deserialize(reader);
                        SetConfiguration(settings);
                    }
                }
            }
            catch
            { }
        }

        private void SetConfiguration(SettingsModel settings)
        {
            this.appConfig.BookStoreUrl = settings.BookStoreUrl;
        }
    }
}
