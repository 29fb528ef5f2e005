/*
 * Turns command-line arguments into startup commands, checks that they all belong to one phase
 * (installation, ordinary use or uninstallation) and runs that phase. Installation only saves the
 * list of actions as an XML script in the install folder and asks for shutdown. Ordinary use first
 * replays that script once per user account, which is marked by an empty token file named after
 * the account, and then runs the book-opening commands. Commands report back through their events,
 * and this handler passes them on as book adding and opening requests. Some arguments take effect
 * during parsing, before the phase check runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Xml.Serialization;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.Presentation.Startup.Commands;

namespace FenbeTor.Presentation.Startup
{
    /// <summary>
    /// The handler of startup commands.
    /// </summary>
    /// <remarks>
    /// The handler supports following commands:<p>
    /// - <em>Application's file path</em> open specified file;<br />
    /// - <em>/reg</em> register file type in system;<br />
    /// - /createlib - switches application to first-time working mode and create library from specified path;<br />
    /// - /unreg - unregister file type in system.
    /// </remarks>
    internal class StartupCommandHandler
    {
        /// <summary>
        /// These names are combined with the base path in the constructor; the script and the token
        /// folder both sit inside the install folder.
        /// </summary>
        public const string InstallScriptFileName = "script.xml";
        public const string DefaultLibraryFolderName = "Default library";
        public const string InstallFolderName = "Install";
        public const string UsersTokensFolderName = "Initialized users";
        public const string ConfigFileName = "Config.xml";

        private readonly string basePath;
        private readonly string installPath;
        private readonly string scriptPath;
        private readonly string usersTokensPath;
        /// <summary>
        /// Empty marker file; if it exists, the installation script has already run for the current
        /// user.
        /// </summary>
        private readonly string userTokenPath;
        private readonly string defaultLibraryPath;
        private readonly string userLibraryPath;
        /// <summary>
        /// Set by OnBookOpened during one ordinary run, so only the last book opened in that run is
        /// requested to open.
        /// </summary>
        private string lastOpeningBookPath;
        private string configTmpPath;
        private string configFilePath;
        private IAppConfiguration appConfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupCommandHandler"/> class.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="userLibraryPath">The user-specified library path.</param>
        public StartupCommandHandler(string basePath, string userLibraryPath, IAppConfiguration appConfig)
        {
            this.basePath = basePath;
            // CreateDirectory does nothing when the folder already exists, so every start can call
            // it; the nested folders below need this one.
            Directory.CreateDirectory(this.basePath);

            this.defaultLibraryPath = Path.Combine(this.basePath, DefaultLibraryFolderName);
            Directory.CreateDirectory(this.defaultLibraryPath);

            this.installPath = Path.Combine(this.basePath, InstallFolderName);
            Directory.CreateDirectory(this.installPath);

            this.scriptPath = Path.Combine(this.installPath, InstallScriptFileName);

            this.usersTokensPath = Path.Combine(this.installPath, UsersTokensFolderName);
            Directory.CreateDirectory(this.usersTokensPath);
            // The token file name is the account's SID, or its name where SIDs are unavailable, so
            // each account gets its own marker.
            this.userTokenPath = Path.Combine(this.usersTokensPath, GetCurrentUserSid());

            this.userLibraryPath = userLibraryPath;

            // Code to read an app config, if there.
            this.configFilePath = Path.Combine(this.basePath, ConfigFileName);
            this.appConfig = appConfig;
        }

        /// <summary>
        /// Occurs when the application needs to be shutdown after command line executing.
        /// </summary>
        public event EventHandler ShutdownNeeded;

        /// <summary>
        /// Occurs when specified books might be added or updated to library.
        /// </summary>
        public event EventHandler<BookEventArgs> BookAddingRequest;

        /// <summary>
        /// Occurs when book must be opened.
        /// </summary>
        public event EventHandler<BookEventArgs> BookOpeningRequest;

        /// <summary>
        /// Processes the specified arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        public void Process(params string[] arguments)
        {
            try
            {
                // Parsing can already copy files, overwrite the config or register extensions
                // before the phase check below.
                List<StartupCommand> commands = this.ParseCommand(arguments);

                switch (this.DetectCommandsType(commands))
                {
                    case StartupCommandType.Installation:
                        this.ProcessInstallation(commands);
                        break;

                    case StartupCommandType.OrdinalUsing:
                        this.ProcessOrdinalUsing(commands);
                        break;

                    case StartupCommandType.Uninstallation:
                        this.ProcessUninstallation(commands);
                        break;

                    // Example: "/reg" followed by an existing book file gives one installation and
                    // one ordinal command, so this throws, although registration already ran
                    // during parsing.
                    case StartupCommandType.Mixed:
                        throw new ArgumentException("Arguments define commands with different types, for example, installation and ordinal commands, that is not allowed.");
                }
            }
            catch (Exception e)
            {
                // ArgumentException and its subclasses reach the caller unchanged; every other
                // failure, including those rethrown by the phase methods, is wrapped in
                // InvalidOperationException.
                if (e is ArgumentException)
                {
                    throw;
                }

                throw new InvalidOperationException("An error occurred during command-line commands processing. See details in inner exception.", e);
            }
        }

        private List<StartupCommand> ParseCommand(string[] arguments)
        {
            List<StartupCommand> commands = new List<StartupCommand>();
            // The index also advances inside the switch when an option takes the next argument as
            // its value.
            for (int i = 0; i < arguments.Length; i++)
            {
                string arg = arguments[i];
                // Options are matched in lower case, but the original text is kept for paths and
                // messages.
                string lowerArg = arg.ToLower();

                StartupCommand command;
                switch (lowerArg)
                {
                    case "/createlib":
                        i++;
                        // The value must exist and must not start with "/"; otherwise shutdown is
                        // requested before the error is thrown.
                        if (i >= arguments.Length || arguments[i].StartsWith("/"))
                        {
                            this.RaiseShutdownNeeded();
                            throw new ArgumentException(string.Format("Command-line parameter \"{0}\" requires additional parameter with temporary library path.", arg));
                        }
                        string tempLibraryPath = arguments[i];

                        try
                        {
                            // The books are copied into the default library now; the FillLibrary
                            // command recorded below later copies that library into each user's
                            // library.
                            this.SaveDefaultLibrary(tempLibraryPath);
                        }
                        catch (IOException e)
                        {
                            this.RaiseShutdownNeeded();
                            throw new IOException("Default library can not be saved.", e);
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            this.RaiseShutdownNeeded();
                            throw new UnauthorizedAccessException("Default library can not be saved.", e);
                        }

                        command = this.CreateCommand(StartupAction.FillLibrary);
                        break;

                    case "/reg":
                        command = this.CreateCommand(StartupAction.RegisterFileExtensions);

                        // Registration runs right away, and the command is still added to the
                        // list, so it is also written to the installation script and replayed on
                        // each user's first ordinary start.
                        this.ExecuteCommand(command);

                        break;

                    case "/unreg":
                        // "/unreg" yields two commands: UnregisterFileExtensions is added here and
                        // Uninstall at the end of the loop, so extensions are unregistered before
                        // the base folder is deleted.
                        command = this.CreateCommand(StartupAction.Uninstall);

                        commands.Add(this.CreateCommand(StartupAction.UnregisterFileExtensions));

                        break;

                    case "/createconfig":
                        i++;
                        if (i >= arguments.Length || arguments[i].StartsWith("/"))
                        {
                            this.RaiseShutdownNeeded();
                            throw new ArgumentException(string.Format("Command-line parameter \"{0}\" requires additional parameter with temporary library path.", arg));
                        }
                        this.configTmpPath = arguments[i];

                        // The given file overwrites Config.xml in the base folder, and the
                        // recorded ReadConfig command reads it from there on each user's first
                        // start.
                        File.Copy(this.configTmpPath, this.configFilePath, true);

                        command = this.CreateCommand(StartupAction.ReadConfig);
                        break;

                    default:
                        if (File.Exists(arg) || lowerArg.StartsWith("http://"))
                        {
                            command = this.CreateCommand(StartupAction.OpenBook, arg);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format("Command-line parameter \"{0}\" is unrecognized.", arg));
                        }
                        break;
                }

                commands.Add(command);
            }

            return commands;
        }

        private void RaiseShutdownNeeded()
        {
            if (this.ShutdownNeeded != null)
            {
                this.ShutdownNeeded(this, new EventArgs());
            }
        }

        private void RaiseBookAdded(BookEventArgs eventArgs)
        {
            if (this.BookAddingRequest != null)
            {
                this.BookAddingRequest(this, eventArgs);
            }
        }

        private void RaiseBookOpened(string bookPath)
        {
            if (this.BookOpeningRequest != null)
            {
                this.BookOpeningRequest(this, new BookEventArgs(bookPath, true));
            }
        }

        private void OnBookAdded(object sender, BookEventArgs eventArgs)
        {
            this.RaiseBookAdded(eventArgs);
        }

        private void OnBookOpened(object sender, BookEventArgs eventArgs)
        {
            this.lastOpeningBookPath = eventArgs.BookPath;
        }

        /// <summary>
        /// FileMode.Create truncates an earlier script, so the latest installation replaces the
        /// recorded action list. Each failure asks for shutdown and rethrows with the same
        /// exception type, which Process then wraps.
        /// </summary>
        private void ProcessInstallation(List<StartupCommand> commands)
        {
            try
            {
                using (FileStream scriptStream = new FileStream(this.scriptPath, FileMode.Create))
                {
                    this.SerializeCommands(commands, scriptStream);
                }
            }
            catch (System.Security.SecurityException e)
            {
                this.RaiseShutdownNeeded();
                throw new System.Security.SecurityException("Error occurred during saving installation script saving to the file.", e);
            }
            catch (System.IO.IOException e)
            {
                this.RaiseShutdownNeeded();
                throw new System.IO.IOException("Error occurred during saving installation script saving to the file.", e);
            }
            catch (System.InvalidOperationException e)
            {
                this.RaiseShutdownNeeded();
                throw new System.InvalidOperationException("Error occurred during saving installation script saving to the file.", e);
            }

            // A successful installation also ends in shutdown; this phase never opens a book.
            this.RaiseShutdownNeeded();
        }

        private void ProcessOrdinalUsing(List<StartupCommand> ordinalCommands)
        {
            // This branch runs on every ordinary start, including one with no arguments, until
            // this user's token file exists.
            if (!File.Exists(this.userTokenPath))
            {
                List<StartupCommand> installationCommands;

                try
                {
                    using (FileStream scriptStream = new FileStream(this.scriptPath, FileMode.Open, FileAccess.Read))
                    {
                        installationCommands = this.DeserializeCommands(scriptStream);
                    }
                }
                catch (FileNotFoundException e)
                {
                    throw new FileNotFoundException("Installation script was not found. Maybe installation phase was not performed.", e);
                }
                catch (System.InvalidOperationException e)
                {
                    // XmlSerializer reports malformed XML as InvalidOperationException; here it is
                    // turned into FileNotFoundException, the same as a missing script.
                    throw new FileNotFoundException("Installation script can not be loaded.", e);
                }
                // ExecuteCommand swallows errors from the installation commands, so the token is
                // created even if some of them fail, and those commands are not retried.
                installationCommands.ForEach(this.ExecuteCommand);

                try
                {
                    // An empty file is enough, because only its existence is checked.
                    using (FileStream stream = new FileStream(this.userTokenPath, FileMode.Create))
                    {
                    }
                }
                catch (IOException e)
                {
                    throw new IOException("User token file can not be created.", e);
                }
                catch (System.Security.SecurityException e)
                {
                    throw new IOException("User token file can not be created.", e);
                }
            }

            // Each OpenBook command raises BookAdded and then BookOpened, and OnBookOpened
            // overwrites this field. With books a and b, both are added, but only b is requested
            // to open.
            this.lastOpeningBookPath = null;

            ordinalCommands.ForEach(this.ExecuteCommand);

            if (this.lastOpeningBookPath != null)
            {
                this.RaiseBookOpened(this.lastOpeningBookPath);
            }
        }

        private void ProcessUninstallation(List<StartupCommand> commands)
        {
            // Commands run in list order: UnregisterFileExtensions, then Uninstall, which deletes
            // the whole base folder, including the script and the tokens.
            commands.ForEach(this.ExecuteCommand);

            this.RaiseShutdownNeeded();
        }

        /// <summary>
        /// Every exception from a command is swallowed, so a failing command never stops the
        /// commands after it and is never reported.
        /// </summary>
        private void ExecuteCommand(StartupCommand command)
        {
            try
            {
                command.Execute();
            }
            catch (Exception)
            {
            }
        }

        private void SaveDefaultLibrary(string tempLibraryPath)
        {
            // Only files at the top level of the folder are copied; an existing file with the same
            // name is deleted first and then replaced.
            string[] bookPaths = Directory.GetFiles(tempLibraryPath);
            foreach (string bookPath in bookPaths)
            {
                string fileName = Path.GetFileName(bookPath);
                string newBookPath = Path.Combine(this.defaultLibraryPath, fileName);
                if (File.Exists(newBookPath))
                {
                    File.Delete(newBookPath);
                }
                File.Copy(bookPath, newBookPath);
            }
        }

        private StartupCommandType DetectCommandsType(IEnumerable<StartupCommand> commands)
        {
            // Null until the first command is seen; a command of any other type ends the scan with
            // Mixed. With no commands, the result falls back to OrdinalUsing.
            StartupCommandType? result = null;
            foreach (StartupCommand command in commands)
            {
                if (result == null)
                {
                    result = command.Type;
                    continue;
                }

                if (result != command.Type)
                {
                    result = StartupCommandType.Mixed;
                    break;
                }
            }

            if (result != null)
            {
                return (StartupCommandType)result;
            }

            return StartupCommandType.OrdinalUsing;
        }

        /// <summary>
        /// Builds the command for an action from this handler's paths and subscribes the handler to
        /// its events. An action with no case throws ArgumentException, which DeserializeCommands
        /// relies on to skip it.
        /// </summary>
        private StartupCommand CreateCommand(StartupAction action, params string[] parameters)
        {
            StartupCommand command;
            switch (action)
            {
                case StartupAction.RegisterFileExtensions:
                    command = new RegisterFileExtensionsCommand();
                    break;

                case StartupAction.FillLibrary:
                    FillLibraryCommand flc = new FillLibraryCommand(this.defaultLibraryPath, this.userLibraryPath);
                    flc.BookAdded += this.OnBookAdded;
                    command = flc;
                    break;

                case StartupAction.UnregisterFileExtensions:
                    command = new UnregisterFileExtensionsCommand();
                    break;

                case StartupAction.OpenBook:
                    try
                    {
                        // With no parameters, this lookup throws IndexOutOfRangeException, which
                        // becomes ArgumentException below; this happens when OpenBook is rebuilt
                        // from the script, which keeps no parameters.
                        string bookPath = parameters[0];
                        OpenBookCommand obc = new OpenBookCommand(bookPath);
                        obc.BookAdded += this.OnBookAdded;
                        obc.BookOpened += this.OnBookOpened;
                        command = obc;
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new ArgumentException(string.Format("{0} action requires one parameter with temporary library path.", action));
                    }
                    break;

                case StartupAction.Uninstall:
                    command = new UninstallCommand(this.basePath);
                    break;

                case StartupAction.ReadConfig:
                    command = new ReadConfigCommand(this.configFilePath, this.appConfig);
                    break;

                default:
                    throw new ArgumentException("Command was not found for specific action.");
            }

            return command;
        }

        private XmlSerializer CreateCommandsSerializer()
        {
            // The root element is named Commands and holds only the action values.
            return new XmlSerializer(typeof(List<StartupAction>), new XmlRootAttribute("Commands"));
        }

        /// <summary>
        /// Only each command's action is kept. Paths and other parameters are dropped, and
        /// CreateCommand rebuilds them from this handler's fields when the script is read back.
        /// </summary>
        private void SerializeCommands(List<StartupCommand> commands, Stream stream)
        {
            List<StartupAction> actions = new List<StartupAction>();
            commands.ForEach(delegate(StartupCommand command)
            {
                actions.Add(command.Action);
            });

            XmlSerializer serializer = this.CreateCommandsSerializer();
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace keeps the serializer from writing its
            // default xsi and xsd declarations.
            namespaces.Add(string.Empty, string.Empty);
            serializer.Serialize(stream, actions, namespaces);
        }

        private List<StartupCommand> DeserializeCommands(Stream stream)
        {
            XmlSerializer serializer = this.CreateCommandsSerializer();
            List<StartupAction> actions = (List<StartupAction>)serializer.Deserialize(stream);
            List<StartupCommand> commands = new List<StartupCommand>();
            foreach (StartupAction action in actions)
            {
                try
                {
                    commands.Add(this.CreateCommand(action));
                }
                catch (ArgumentException)
                {
                    // Catching for compatibility with future commands set.
                }
            }

            return commands;
        }

        private string GetCurrentUserSid()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            try
            {
                return identity.User.Value;
            }
            catch (NotImplementedException)
            {
                // Mono has no security identifiers; there the account name tells the users apart.
                return identity.Name;
            }
        }
    }
}
