/*
 * Builds the one-line quotation shown for a search hit in a list box. The found fragment is
 * centred in the available pixel width and surrounding text is cut with ellipses. Widths are
 * measured with the host list box's font, so Host must be set before Quotation is read. The result
 * is XML-escaped text with the fragment wrapped in __BOLD_BEGIN__ and __BOLD_END__ markers. It is
 * cached until ListItemWidth changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Dalrifen.BookEngine;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Security;

namespace FenbeTor.ViewModels
{
    public class SearchResultViewModel: INotifyPropertyChanged
    {
        private string quotation = String.Empty;
        private double oldWidth;

        public SearchResult SearchResult { get; set; }

        public string Quotation
        {
            get
            {
                // The quotation is rebuilt only when the width differs from the last one used.
                // oldWidth starts at 0, so while ListItemWidth is 0 the getter returns the stored
                // value. Rebuilding here raises no notification.
                if (oldWidth != ListItemWidth)
                {
                    quotation = FormSearchResultText(SearchResult);
                    oldWidth = ListItemWidth;
                }
                return quotation;
            }
            set
            {
                quotation = value;
                RaisePropertyChanged("Quotation");
            }
        }

        /// <summary>
        /// Converts the zero-based PageIndex to a one-based page number, so PageIndex 0 shows as 1.
        /// </summary>
        public int PageNumber { get { return SearchResult.PageIndex + 1; } }

        public ListBox Host { private get; set; }

        public double ListItemWidth { private get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns String.Empty when result is null. Otherwise each side of the fragment gets half
        /// of the width left over. If the head needs less than its half, the tail may use all the
        /// space the head and fragment leave. Example: width 300 and fragment 60 give 120 per side.
        /// A 50-wide head then lets the tail use 300 - 50 - 60 = 190. A 200-wide head loses leading
        /// characters until it fits in 120 minus the ellipsis width, and then gets "..." in front.
        /// </summary>
        private string FormSearchResultText(SearchResult result)
        {
            if (result == null)
            {
                return string.Empty;
            }

            var ellipsisWidth = MeasureTextWidth("...");

            var text = result.Text;
            var foundTextWidth = MeasureTextWidth(UndecorateString(text.Substring(result.IndexBegin, result.IndexEnd - result.IndexBegin)), true);
            var availableWidth = Math.Max((ListItemWidth - foundTextWidth) / 2, 0);

            var begin = availableWidth;
            var end = availableWidth;

            var head = UndecorateString(text.Remove(result.IndexBegin));
            var tail = UndecorateString(text.Remove(0, result.IndexEnd));

            var headWidth = MeasureTextWidth(head);
            var tailWidth = MeasureTextWidth(tail);

            if (headWidth > begin)
            {
                var headRemainingSize = begin - ellipsisWidth;
                // This loop always drops at least one character. It stops once the width fits or
                // the string is empty, so a budget below the ellipsis width can empty the head
                // entirely.
                do
                {
                    headWidth -= MeasureTextWidth(head.Substring(0, 1));
                    head = head.Remove(0, 1);
                } while (headWidth > headRemainingSize && head != string.Empty);
                head = "..." + head;
            }
            else
            {
                // If head occupies less than head limit, increase tail limit
                end = Math.Max(ListItemWidth - headWidth - foundTextWidth, 0);
            }

            if (tailWidth > end)
            {
                var tailRemainingSize = end - MeasureTextWidth("...");
                do
                {
                    tailWidth -= MeasureTextWidth(tail.Substring(tail.Length - 1));
                    tail = tail.Remove(tail.Length - 1);
                } while (tailWidth > tailRemainingSize && tail != string.Empty);
                tail += "...";
            }

            // Only the text pieces are escaped, so the bold markers pass through unchanged for
            // whatever renders them.
            text = EscapeString(head) +
                    "__BOLD_BEGIN__" + EscapeString(UndecorateString(text.Substring(result.IndexBegin, result.IndexEnd - result.IndexBegin))) + "__BOLD_END__" +
                    EscapeString(tail);
            return text;
        }

        /// <summary>
        /// The fragment is measured with Bold weight and Expanded stretch, and all other text with
        /// Normal. Flow direction, font family, size and brush all come from Host.
        /// </summary>
        private double MeasureTextWidth(string text, bool bold = false)
        {
            var host = Host;
            var formattedText = new FormattedText(text, CultureInfo.CurrentCulture, host.FlowDirection,
                    new Typeface(new FontFamily(host.FontFamily.Source), FontStyles.Normal, 
                    bold ? FontWeights.Bold : FontWeights.Normal,
                    bold ? FontStretches.Expanded : FontStretches.Normal),
                    host.FontSize, host.Foreground);
            return formattedText.Width;
        }

        private string UndecorateString(string decorated)
        {
            // Collapses every whitespace run, newlines included, into one no-break space, so the
            // measured text matches the text shown.
            return Regex.Replace(decorated, @"\s+", "\u00A0");
        }

        private string EscapeString(string unescaped)
        {
            // SecurityElement.Escape replaces the XML special characters such as < and & with
            // entities.
            return SecurityElement.Escape(unescaped);
        }
    }
}
