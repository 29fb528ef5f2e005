// Stands in for the native book engine: a place given as a page position.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A page position on the renderer's Scroll scale, e.g. a reading location from the cloud.
    /// </summary>
    public class NavigatableLocationClass : INavigatable, NavigatableLocation, IDisposable, IPageLocation
    {
        private readonly double pagePosition;

        internal NavigatableLocationClass(double pagePosition)
        {
            this.pagePosition = pagePosition;
        }

        double IPageLocation.PagePosition
        {
            get { return this.pagePosition; }
        }

        public void Dispose()
        {
        }
    }
}
