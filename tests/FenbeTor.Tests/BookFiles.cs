/*
 * Builds small books on disk for the tests to add and read, and returns the path of each one
 * written. Pdf uses PdfPig to draw each text on its own A4 page and gives every page a bookmark as
 * a chapter. Epub writes a zip archive by hand. It holds the container file, the package document,
 * a navigation document and one XHTML document per chapter. Its private helpers Page and Add wrap
 * a body in an XHTML document and write a string as one entry of the archive.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;
using UglyToad.PdfPig.Writer;

namespace FenbeTor.Tests
{
    /// <summary>
    /// Writes the books the tests read: a PDF and an EPUB, each with a page or chapter per text.
    /// </summary>
    internal static class BookFiles
    {
        /// <summary>
        /// Title and author go into the PDF's document information. Each text is drawn at 12 points
        /// near the top left of its page. With no texts, the document has no pages and no
        /// bookmarks.
        /// </summary>
        public static string Pdf(string folder, string name, string title, string author, params string[] pages)
        {
            var builder = new PdfDocumentBuilder();
            builder.DocumentInformation.Title = title;
            builder.DocumentInformation.Author = author;
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var chapters = new BookmarkNode[pages.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                builder.AddPage(PageSize.A4).AddText(pages[i], 12, new PdfPoint(25, 700), font);
                // Explicit destinations count pages from 1, so text i gets bookmark i + 1. For
                // example, the third text (i = 2) is titled "Chapter 3" and points at page 3.
                // Level 0 with no children keeps the outline flat.
                var destination = new ExplicitDestination(i + 1, ExplicitDestinationType.FitPage, ExplicitDestinationCoordinates.Empty);
                chapters[i] = new DocumentBookmarkNode("Chapter " + (i + 1), 0, destination, new BookmarkNode[0]);
            }
            // Set before Build, so the outline is written into the bytes that Build returns.
            builder.Bookmarks = new Bookmarks(chapters);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, builder.Build());
            return path;
        }

        /// <summary>
        /// Each chapter is put inside a paragraph as raw markup. A chapter may therefore carry
        /// inline XHTML such as a link, but any markup characters in it must already be escaped.
        /// The same holds for title, author and name, which go into the package document as they
        /// are.
        /// </summary>
        public static string Epub(string folder, string name, string title, string author, params string[] chapters)
        {
            string path = Path.Combine(folder, name);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The mimetype entry is written first, where the EPUB container format expects it.
                Add(zip, "mimetype", "application/epub+zip");
                // Points readers at content.opf at the root of the archive.
                Add(zip, "META-INF/container.xml", "<?xml version=\"1.0\"?><container version=\"1.0\" xmlns=\"urn:oasis:names:tc:opendocument:xmlns:container\"><rootfiles><rootfile full-path=\"content.opf\" media-type=\"application/oebps-package+xml\"/></rootfiles></container>");
                var manifest = new StringBuilder("<item id=\"nav\" href=\"nav.xhtml\" media-type=\"application/xhtml+xml\" properties=\"nav\"/>");
                var spine = new StringBuilder();
                var nav = new StringBuilder();
                // Chapter i becomes file c{i}.xhtml, listed in the manifest, placed in the spine
                // in order and linked from the navigation list. For example, the second chapter (i
                // = 1) is c1.xhtml, titled "Chapter 2".
                for (int i = 0; i < chapters.Length; i++)
                {
                    string file = "c" + i + ".xhtml";
                    manifest.AppendFormat("<item id=\"c{0}\" href=\"{1}\" media-type=\"application/xhtml+xml\"/>", i, file);
                    spine.AppendFormat("<itemref idref=\"c{0}\"/>", i);
                    nav.AppendFormat("<li><a href=\"{0}\">Chapter {1}</a></li>", file, i + 1);
                    Add(zip, file, Page("<p>" + chapters[i] + "</p>"));
                }
                // Written after the loop, because only then is the list of links complete.
                Add(zip, "nav.xhtml", Page("<nav xmlns:epub=\"http://www.idpf.org/2007/ops\" epub:type=\"toc\"><ol>" + nav + "</ol></nav>"));
                // The file name doubles as the identifier that unique-identifier refers to, and
                // the language is fixed to en.
                Add(zip, "content.opf", "<?xml version=\"1.0\"?><package xmlns=\"http://www.idpf.org/2007/opf\" version=\"3.0\" unique-identifier=\"id\"><metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:identifier id=\"id\">" + name + "</dc:identifier><dc:title>" + title + "</dc:title><dc:creator>" + author + "</dc:creator><dc:language>en</dc:language></metadata><manifest>" + manifest + "</manifest><spine>" + spine + "</spine></package>");
            }
            return path;
        }

        private static string Page(string body)
        {
            return "<?xml version=\"1.0\"?><html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>t</title></head><body>" + body + "</body></html>";
        }

        private static void Add(ZipArchive zip, string entry, string text)
        {
            // Disposing the writer flushes the text and closes the entry's stream. In Create mode
            // a ZipArchive writes one entry at a time, so it must be closed before the next
            // CreateEntry.
            using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
            {
                writer.Write(text);
            }
        }
    }
}
