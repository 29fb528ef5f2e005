using System;

namespace FenbeTor.Presentation.Interfaces
{
    /// <summary>
    /// Cloud service view control class.
    /// </summary>
    public interface ICloudServiceView
    {
        /// <summary>
        /// Synchronization state.
        /// </summary>
        CloudSyncState SyncState { get; set; }

        /// <summary>
        /// Last sync date.
        /// </summary>
        DateTime LastSyncDate { get; set; }
    }
}
