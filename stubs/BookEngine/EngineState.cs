// Stands in for the native book engine: the one state that every engine object shares.
using System;
using System.IO;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// What the native engine keeps once per process: every new Engine(), Initialize or
    /// LibraryLog works on these.
    /// </summary>
    internal static partial class EngineState
    {
        /// <summary>
        /// The library folder given to Initialize.LibraryPath; null until Init succeeds.
        /// </summary>
        internal static string LibraryPath;

        /// <summary>
        /// The library of LibraryPath; Init makes a new one when the path changes.
        /// </summary>
        internal static LibraryClass Library;

        internal static readonly DRMSchedulerClass DRMScheduler = new DRMSchedulerClass();
        internal static readonly CloudSchedulerClass CloudScheduler = new CloudSchedulerClass();

        /// <summary>
        /// The signed-in account; nobody is signed in yet.
        /// </summary>
        internal static DRMActivationClass CurrentActivation = new DRMActivationClass();

        /// <summary>
        /// The one log behind every LibraryLog: its file (null when closed) and its filter.
        /// </summary>
        internal static readonly object LogLock = new object();
        internal static StreamWriter LogWriter;
        internal static MessageSeverity LogMaxSeverity = MessageSeverity.InfoMessage;

        /// <summary>
        /// This library's device, as the cloud tells devices apart: an id kept in Device.id in the
        /// library folder.
        /// </summary>
        internal static string DeviceId
        {
            get
            {
                string file = Path.Combine(LibraryFolder, "Device.id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString());
                return File.ReadAllText(file);
            }
        }

        /// <summary>
        /// The result of a request that needs a signed-in account: ADEPT_NOT_ACTIVATED without one.
        /// </summary>
        internal static Errors WhenActivated(Func<Errors> run)
        {
            return CurrentActivation.IsValid ? run() : Errors.ADEPT_NOT_ACTIVATED;
        }

        /// <summary>
        /// The library folder, for objects that keep files there.
        /// </summary>
        internal static string LibraryFolder
        {
            get
            {
                if (string.IsNullOrEmpty(LibraryPath))
                    throw new InvalidOperationException("The book engine is not initialized: Initialize.Init has not succeeded.");
                return LibraryPath;
            }
        }
    }
}
