// Stands in for the native book engine: the text of an opened PDF or EPUB, laid out in pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Exceptions;
using UglyToad.PdfPig.Outline;
using VersOne.Epub;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// A book's sections (PDF pages, EPUB reading-order documents) as one text, and the pages that
    /// text is laid out in. Every place in the book is an offset into that text, so bookmarks,
    /// search results and the table of contents keep their place when an EPUB is laid out again
    /// for another font size. PDF pages are its sections; an EPUB section takes as many pages as
    /// its text needs.
    /// </summary>
    internal sealed class BookContent
    {
        /// <summary>
        /// Characters on an EPUB page at 12 points; the count goes with the square of the size.
        /// </summary>
        private const int CharsPerPageAt12 = 1800;

        /// <summary>
        /// Where an EPUB's documents are taken to lie, to resolve the links between them.
        /// </summary>
        private static readonly Uri PackageRoot = new Uri("http://package.invalid/");

        private readonly StringBuilder text = new StringBuilder();
        private readonly List<int> sectionStarts = new List<int>();
        private readonly List<int> sectionEnds = new List<int>();
        private readonly List<int> pageStarts = new List<int>();
        private readonly List<int> pageEnds = new List<int>();
        private readonly List<Link> links = new List<Link>();
        private string allText;

        private BookContent(BookTypes type)
        {
            Type = type;
            Title = Author = Description = Publisher = Language = CreationDate = string.Empty;
            // A4 in points, for a PDF whose first page says otherwise
            PageWidth = 595;
            PageHeight = 842;
        }

        internal BookTypes Type { get; private set; }
        internal string Title { get; private set; }
        internal string Author { get; private set; }
        internal string Description { get; private set; }
        internal string Publisher { get; private set; }
        internal string Language { get; private set; }
        internal string CreationDate { get; private set; }
        internal PageProgressionDirection Direction { get; private set; }

        /// <summary>
        /// The size of a PDF's first page in points.
        /// </summary>
        internal double PageWidth { get; private set; }
        internal double PageHeight { get; private set; }

        /// <summary>
        /// The root of the table of contents; its children are the outline's (PDF) or the
        /// navigation's (EPUB) top entries.
        /// </summary>
        internal TOCNodeClass TOCRoot { get; private set; }

        /// <summary>
        /// The font size an EPUB is laid out for, in points.
        /// </summary>
        internal double FontSize { get; private set; }

        internal int PageCount
        {
            get { return this.pageStarts.Count; }
        }

        /// <summary>
        /// Reads the file; null with the error code when it cannot be read. An encrypted PDF gives
        /// PDF_STD_SECURITY_PASSWORD when the password is missing or wrong.
        /// </summary>
        internal static BookContent Open(string path, BookTypes type, string password, out Errors error)
        {
            error = Errors.NO_ERRORS;
            if (!File.Exists(path))
            {
                error = Errors.IO_CANNOT_OPEN;
                return null;
            }
            try
            {
                switch (type)
                {
                    case BookTypes.Pdf:
                        return ReadPdf(path, password);
                    case BookTypes.Epub:
                        if (IsProtected(path))
                        {
                            // the licence server is never reached, so a signed-in user gets no licence
                            error = EngineState.CurrentActivation.IsValid ? Errors.ADEPT_CORE_NO_LICENSE : Errors.DRM_USER_NOT_LINKED;
                            return null;
                        }
                        return ReadEpub(path);
                    default:
                        error = Errors.ADEPT_DOCUMENT_TYPE_UNKNOWN;
                        return null;
                }
            }
            catch (PdfDocumentEncryptedException)
            {
                error = Errors.PDF_STD_SECURITY_PASSWORD;
            }
            catch (IOException)
            {
                error = Errors.IO_CANNOT_OPEN;
            }
            catch (UnauthorizedAccessException)
            {
                error = Errors.IO_CANNOT_OPEN;
            }
            catch (Exception)
            {
                // whatever the reader throws for a file it cannot make sense of
                error = type == BookTypes.Pdf ? Errors.PDF_INTERNAL_ERROR : Errors.PKG_DOC_OPEN_FAILED;
            }
            return null;
        }

        /// <summary>
        /// The book type a file name's extension stands for.
        /// </summary>
        internal static BookTypes TypeOfFile(string path)
        {
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".pdf":
                    return BookTypes.Pdf;
                case ".epub":
                    return BookTypes.Epub;
                default:
                    return BookTypes.None;
            }
        }

        internal string PageText(int page)
        {
            return this.allText.Substring(this.pageStarts[page], this.pageEnds[page] - this.pageStarts[page]);
        }

        internal int PageStart(int page)
        {
            return this.pageStarts[page];
        }

        internal int PageLength(int page)
        {
            return this.pageEnds[page] - this.pageStarts[page];
        }

        /// <summary>
        /// The page that holds the offset: the last page starting at or before it.
        /// </summary>
        internal int PageOf(int offset)
        {
            int index = this.pageStarts.BinarySearch(offset);
            if (index < 0)
                index = ~index - 1;
            return Math.Max(0, Math.Min(index, PageCount - 1));
        }

        /// <summary>
        /// The link whose text holds the offset; null when there is none.
        /// </summary>
        internal Link LinkAt(int offset)
        {
            return this.links.FirstOrDefault(link => link.Start <= offset && offset < link.End);
        }

        internal int SectionStart(int section)
        {
            return this.sectionStarts[Math.Max(0, Math.Min(section, this.sectionStarts.Count - 1))];
        }

        /// <summary>
        /// Up to length characters of the text from offset on.
        /// </summary>
        internal string TextAt(int offset, int length)
        {
            offset = Math.Max(0, Math.Min(offset, this.allText.Length));
            return this.allText.Substring(offset, Math.Max(0, Math.Min(length, this.allText.Length - offset)));
        }

        /// <summary>
        /// Lays an EPUB's sections out in pages for a font size: a smaller font puts more text on
        /// a page. A page ends at a white space where one is near its end.
        /// </summary>
        internal void LayOut(double fontSize)
        {
            if (Type != BookTypes.Epub)
                return;

            FontSize = fontSize;
            int charsPerPage = Math.Max(50, (int)(CharsPerPageAt12 * (12.0 / fontSize) * (12.0 / fontSize)));
            this.pageStarts.Clear();
            this.pageEnds.Clear();
            for (int section = 0; section < this.sectionStarts.Count; ++section)
            {
                int start = this.sectionStarts[section];
                int sectionEnd = this.sectionEnds[section];
                do
                {
                    int end = Math.Min(start + charsPerPage, sectionEnd);
                    if (end < sectionEnd)
                    {
                        int space = this.allText.LastIndexOf(' ', end - 1, charsPerPage / 2);
                        if (space > start)
                            end = space + 1;
                    }
                    this.pageStarts.Add(start);
                    this.pageEnds.Add(end);
                    start = end;
                }
                while (start < sectionEnd);
            }
        }

        /// <summary>
        /// Adds a section with its links, whose spans are counted from the section's start.
        /// </summary>
        private void AddSection(string sectionText, IEnumerable<Link> sectionLinks)
        {
            if (this.text.Length > 0)
                this.text.Append('\n');
            int start = this.text.Length;
            this.sectionStarts.Add(start);
            this.text.Append(sectionText);
            this.sectionEnds.Add(this.text.Length);
            this.links.AddRange(sectionLinks.Select(link => new Link { Start = start + link.Start, End = start + link.End, Url = link.Url, Section = link.Section }));
        }

        /// <summary>
        /// Ends reading: a book without sections gets one empty page; PDF sections become the
        /// pages.
        /// </summary>
        private void Complete()
        {
            if (this.sectionStarts.Count == 0)
                AddSection(string.Empty, new Link[0]);
            this.allText = this.text.ToString();
            if (Type == BookTypes.Pdf)
            {
                this.pageStarts.AddRange(this.sectionStarts);
                this.pageEnds.AddRange(this.sectionEnds);
            }
            else
            {
                LayOut(12);
            }
        }

        private static BookContent ReadPdf(string path, string password)
        {
            var options = new ParsingOptions();
            if (password != null)
                options.Password = password;

            using (var document = PdfDocument.Open(path, options))
            {
                var content = new BookContent(BookTypes.Pdf);
                var information = document.Information;
                content.Title = information.Title ?? string.Empty;
                content.Author = information.Author ?? string.Empty;
                content.Description = information.Subject ?? string.Empty;
                content.Publisher = information.Producer ?? string.Empty;
                content.CreationDate = information.CreationDate ?? string.Empty;
                content.Direction = PageProgressionDirection.LeftToRight;
                foreach (var page in document.GetPages())
                {
                    if (page.Number == 1 && page.Width > 0 && page.Height > 0)
                    {
                        content.PageWidth = page.Width;
                        content.PageHeight = page.Height;
                    }
                    string pageText = ContentOrderTextExtractor.GetText(page);
                    var links = new List<Link>();
                    foreach (var hyperlink in page.GetHyperlinks())
                    {
                        int at = hyperlink.Text.Length > 0 ? pageText.IndexOf(hyperlink.Text, StringComparison.Ordinal) : -1;
                        if (at >= 0 && IsWebAddress(hyperlink.Uri))
                            links.Add(new Link { Start = at, End = at + hyperlink.Text.Length, Url = hyperlink.Uri });
                    }
                    content.AddSection(pageText, links);
                }
                content.Complete();

                Bookmarks outline;
                var top = document.TryGetBookmarks(out outline) ? outline.Roots.Select(node => PdfTOCNode(content, node)).ToList() : new List<TOCNodeClass>();
                content.TOCRoot = new TOCNodeClass(content, content.Title, 0, top);
                return content;
            }
        }

        private static TOCNodeClass PdfTOCNode(BookContent content, BookmarkNode node)
        {
            var documentNode = node as DocumentBookmarkNode;
            int section = documentNode != null ? documentNode.PageNumber - 1 : 0;
            return new TOCNodeClass(content, node.Title, section, node.Children.Select(child => PdfTOCNode(content, child)).ToList());
        }

        private static BookContent ReadEpub(string path)
        {
            var book = EpubReader.ReadBook(path);
            var content = new BookContent(BookTypes.Epub);
            content.Title = book.Title ?? string.Empty;
            content.Author = book.Author ?? string.Empty;
            content.Description = book.Description ?? string.Empty;

            var metadata = book.Schema.Package.Metadata;
            content.Publisher = metadata.Publishers.Select(p => p.Publisher).FirstOrDefault() ?? string.Empty;
            content.Language = metadata.Languages.Select(l => l.Language).FirstOrDefault() ?? string.Empty;
            content.CreationDate = metadata.Dates.Select(d => d.Date).FirstOrDefault() ?? string.Empty;
            var direction = book.Schema.Package.Spine.PageProgressionDirection;
            content.Direction = direction == VersOne.Epub.Schema.EpubPageProgressionDirection.RIGHT_TO_LEFT
                ? PageProgressionDirection.RightToLeft
                : PageProgressionDirection.LeftToRight;

            foreach (var document in book.ReadingOrder)
            {
                var links = new List<Link>();
                string sectionText = PlainText(document.Content, links);
                foreach (var link in links)
                {
                    // a link inside the book goes to the reading-order document it names
                    Uri target;
                    if (!Uri.TryCreate(new Uri(PackageRoot, document.Key), link.Url, out target) || target.Host != PackageRoot.Host)
                        continue;
                    link.Section = book.ReadingOrder.FindIndex(other => new Uri(PackageRoot, other.Key).AbsolutePath == target.AbsolutePath);
                    link.Url = null;
                }
                content.AddSection(sectionText, links.Where(link => link.Url != null ? IsWebAddress(link.Url) : link.Section >= 0));
            }
            content.Complete();

            var top = (book.Navigation ?? new List<EpubNavigationItem>()).Select(item => EpubTOCNode(content, book, item)).ToList();
            content.TOCRoot = new TOCNodeClass(content, content.Title, 0, top);
            return content;
        }

        private static TOCNodeClass EpubTOCNode(BookContent content, EpubBook book, EpubNavigationItem item)
        {
            // the reading-order document the entry links to; a header without a link opens its
            // first child's
            var target = item.HtmlContentFile;
            var children = item.NestedItems.Select(child => EpubTOCNode(content, book, child)).ToList();
            int section = target != null ? book.ReadingOrder.IndexOf(target) : -1;
            if (section < 0)
                section = children.Count > 0 ? children[0].Section : 0;
            return new TOCNodeClass(content, item.Title ?? string.Empty, section, children);
        }

        /// <summary>
        /// Whether an EPUB is encrypted or holds rights (META-INF/encryption.xml or rights.xml):
        /// only a licence of the DRM opens it.
        /// </summary>
        private static bool IsProtected(string path)
        {
            using (var zip = new ZipArchive(File.OpenRead(path)))
                return zip.GetEntry("META-INF/encryption.xml") != null || zip.GetEntry("META-INF/rights.xml") != null;
        }

        /// <summary>
        /// Whether the address is an absolute http or https URL.
        /// </summary>
        internal static bool IsWebAddress(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The text of an XHTML document: what stands in its body without the tags, blocks on
        /// lines of their own. Its links (a elements with an href) are added to links, each with
        /// the span of its text and its href.
        /// </summary>
        private static string PlainText(string html, IList<Link> links)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            var targets = new Queue<string>();
            string body = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"\s+", " ");
            // a link's start and end become marks that outlast the tags
            body = Regex.Replace(body, @"<a\b[^>]*?\bhref\s*=\s*(""|')(.*?)\1[^>]*>", match =>
            {
                targets.Enqueue(WebUtility.HtmlDecode(match.Groups[2].Value));
                return "\u0001";
            }, RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"</a\s*>", "\u0002", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"<(br|/p|/div|/h[1-6]|/li|/tr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"<[^>]*>", string.Empty);
            body = WebUtility.HtmlDecode(body);
            body = Regex.Replace(body, @" *\n\s*", "\n").Trim();

            var plain = new StringBuilder();
            Link open = null;
            foreach (char c in body)
            {
                if (c == '\u0001')
                {
                    open = new Link { Start = plain.Length, Url = targets.Dequeue() };
                }
                else if (c == '\u0002')
                {
                    if (open != null)
                    {
                        open.End = plain.Length;
                        links.Add(open);
                    }
                    open = null;
                }
                else
                {
                    plain.Append(c);
                }
            }
            return plain.ToString();
        }

        /// <summary>
        /// A link: the span of its text, and the web address it goes to or, for a link inside the
        /// book (Url null), the section it goes to.
        /// </summary>
        internal sealed class Link
        {
            internal int Start;
            internal int End;
            internal string Url;
            internal int Section;
        }
    }
}
