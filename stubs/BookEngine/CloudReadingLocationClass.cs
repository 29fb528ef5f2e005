// Stands in for the native book engine: a reading location kept in the cloud.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: every member throws NotSupportedException.
    /// </summary>
    public class CloudReadingLocationClass : ICloudReadingLocation, CloudReadingLocation
    {
        public DateTime LastReadTime
        {
            get { throw new NotSupportedException(); }
        }

        public double PageNumber
        {
            get { throw new NotSupportedException(); }
        }

        public bool IsOurs
        {
            get { throw new NotSupportedException(); }
        }

        public INavigatable AsNavigatable(Book Book)
        {
            throw new NotSupportedException();
        }
    }
}
