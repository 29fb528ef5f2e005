/*
 * Starts the WPF application and lets only one instance run. A named mutex detects an earlier
 * instance. If one exists, the command-line arguments are sent to it over an IPC remoting channel
 * and this process exits. The first instance registers that channel under a port name that
 * includes the current user's SID, limits it to the user's account, and exposes a singleton object
 * that passes received arguments to the UI dispatcher. It then builds the configuration,
 * application model and main window, and hands its own arguments to the window. Startup exceptions
 * become localized error boxes and exit codes, and the mutex is released when the main window
 * closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using FenbeTor.Configuration;
using FenbeTor.Localization;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Associations;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.Views;


namespace FenbeTor
{
    // ReSharper disable UnusedMember.Global
    public partial class App
    // ReSharper restore UnusedMember.Global
    {
        /// <summary>
        /// The first instance serves this contract and a later instance calls it through a remoting
        /// proxy.
        /// </summary>
        private interface IStartupNotification
        {
            void ProccessAdditionalArgs(string[] args);
        }

        /// <summary>
        /// Inherits MarshalByRefObject so that calls from another process execute in this one, on a
        /// remoting thread rather than the UI thread.
        /// </summary>
        private class StartupNotification : MarshalByRefObject, IStartupNotification
        {
            public void ProccessAdditionalArgs(string[] args)
            {
                // The closure captures args, so the callback parameter, passed as null, is
                // ignored.
                WaitCallback proccessArgs = delegate(object param)
                {
                    ((App)Current).ProcessArguments(args);
                };
                // ProcessArguments touches the main window, so the work is queued on the UI
                // dispatcher at Send priority; BeginInvoke returns without waiting for it.
                Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, proccessArgs, null);
            }
        }

        /// <summary>
        /// Used in both RegisterChannel and SendArgs, so the port name and URL stay in step.
        /// </summary>
        private const int PORT = 14513;
        private const string SERVER_NAME = "talvoTro.com talvoTro.com Reader";
        private const string REMOTE_OBJECT_URI = "startupNotification";

        /// <summary>
        /// The first instance owns this from startup until the main window closes.
        /// </summary>
        private Mutex mutex;
        private FenbeTorApplication app;
        private AppConfiguration configuration;

        /// <summary>
        /// Failures not listed here map to an empty localization key.
        /// </summary>
        private static readonly Dictionary<StartupFailure, string> startupErrors =
            new Dictionary<StartupFailure, string>
            {
                {StartupFailure.ComClassVersionWrong, "com_class_wrong_version"},
                {StartupFailure.ComModuleAbsent, "com_module_absent"},
                {StartupFailure.ComNotRegistered, "com_not_registered"},
                {StartupFailure.EngineInitFailed, "engine_init_failed"},
            };

        public static readonly string[] SupportedFileTypes = { "pdf", "epub", "acsm" };

        /// <summary>
        /// Only this subset is given to FileAssociation for registration, while all three types are
        /// reported as supported.
        /// </summary>
        public static readonly string[] FileTypesToRegister = { "acsm" };

        private void AppStartup(object sender, StartupEventArgs e)
        {
            // Environment.Exit ends the process at once, so nothing below runs in a second
            // instance.
            if (IsAlreadyRunning())
            {
                SendArgs(e.Args);
                Environment.Exit(0);
            }

            RegisterChannel();
            FileAssociation.SupportedFileTypes = SupportedFileTypes;
            FileAssociation.FileTypesToRegister = FileTypesToRegister;

            try
            {
                Splasher.SplashScreen = new Views.SplashScreen();

                Localizer.ChangeLocale(Thread.CurrentThread.CurrentUICulture.Name);
                configuration = new AppConfiguration(FenbeTorApplication.GetProductName());
                app = new FenbeTorApplication(configuration) { Defaults = new Defaults() };
                var mainWindow = new Views.MainWindow(app);

                MainWindow = mainWindow;
                mainWindow.Closed += OnClosed;
                app.View = mainWindow;
                // The first instance's own arguments take the same path as arguments forwarded
                // from later instances.
                ProcessArguments(e.Args);

                MainWindow.Show();
            }
            catch (EulaDeclinedException)
            {
                Shutdown();
            }
            catch (StartupException exception)
            {
                string localizationKey = FailureToLocalizationKey(exception.Failure);
                string message = Localizer.GetTranslation(localizationKey);
                string title = Localizer.GetTranslation("app_name");

                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
                // The failure's enum value becomes the process exit code.
                Shutdown((int)exception.Failure);
            }
        }

        private string FailureToLocalizationKey(StartupFailure failure)
        {
            string result;
            if (!startupErrors.TryGetValue(failure, out result))
                result = string.Empty;
            return result;
        }

        #region Single instance checking

        private bool IsAlreadyRunning()
        {
            bool createdNew;
            // With initiallyOwned true, this process owns a newly created mutex; createdNew is
            // false when a mutex of that name already exists.
            mutex = new Mutex(true, GetMutexName(), out createdNew);
            return createdNew == false;
        }

        private static string GetMutexName()
        {
            string appUid = Assembly.GetExecutingAssembly().GetType().GUID.ToString();
            // The name becomes "<GUID>-<server name with spaces as hyphens>".
            string processUid = SERVER_NAME.Replace(' ', '-');
            string mutexName = string.Format("{0}-{1}", appUid, processUid);

            return mutexName;
        }

        private void SendArgs(string[] args)
        {
            string serverUrl =
                string.Format("ipc://{0}:{1}/{2}", GetServerNameForUser(), PORT, REMOTE_OBJECT_URI);
            // GetObject only builds a proxy, so a missing server shows up as an exception on the
            // call below.
            var notify = (IStartupNotification)Activator.GetObject(typeof(IStartupNotification), serverUrl);
            notify.ProccessAdditionalArgs(args);
        }

        private string GetCurrentUserSid()
        {
            using (WindowsIdentity currentUser = WindowsIdentity.GetCurrent())
            {
                return currentUser.User.Value;
            }
        }

        private string GetCurrentUserAccountName()
        {
            using (WindowsIdentity currentUser = WindowsIdentity.GetCurrent())
            {
                return currentUser.Name;
            }
        }

        private string GetServerNameForUser()
        {
            // Including the SID gives each Windows user a separate port name.
            return string.Format("{0} - {1}", SERVER_NAME, GetCurrentUserSid());
        }

        private void RegisterChannel()
        {
            string serverName = string.Format("{0}:{1}", GetServerNameForUser(), PORT);

            IDictionary properties = new Hashtable();
            properties["portName"] = serverName;
            // authorizedGroup limits who may connect to the pipe to the current account.
            properties["authorizedGroup"] = GetCurrentUserAccountName();

            IpcChannel channel = new IpcChannel(properties, null, null);
            ChannelServices.RegisterChannel(channel, false);
            // Singleton mode lets a single StartupNotification instance serve every incoming call.
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(StartupNotification), REMOTE_OBJECT_URI, WellKnownObjectMode.Singleton);
        }

        #endregion

        private void ProcessArguments(string[] arguments)
        {
            ((Views.MainWindow)MainWindow).ProcessArguments(arguments);
        }

        protected void OnClosed(object sender, EventArgs e)
        {
            // ReleaseMutex must run on the owning thread; Closed is raised on the UI thread that
            // created the mutex in AppStartup.
            mutex.ReleaseMutex();
        }
    }
}
