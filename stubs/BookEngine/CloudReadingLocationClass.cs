// Stands in for the native book engine: a reading location kept in the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Where a device was reading a book and when; PageNumber is on the renderer's Scroll scale.
    /// </summary>
    public class CloudReadingLocationClass : ICloudReadingLocation, CloudReadingLocation
    {
        internal CloudReadingLocationClass(DateTime lastReadTime, double pageNumber, bool isOurs)
        {
            LastReadTime = lastReadTime;
            PageNumber = pageNumber;
            IsOurs = isOurs;
        }

        public DateTime LastReadTime { get; private set; }

        public double PageNumber { get; private set; }

        /// <summary>
        /// True for the location this device uploaded.
        /// </summary>
        public bool IsOurs { get; private set; }

        public INavigatable AsNavigatable(Book Book)
        {
            return new NavigatableLocationClass(PageNumber);
        }
    }
}
