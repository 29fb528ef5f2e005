using System.Windows.Controls;

namespace FenbeTor.Controls
{
    /// <summary>
    /// A collapsible section of the navigator pane: a header over content that shows while
    /// expanded.
    /// </summary>
    public class AccordionItem : Expander
    {
    }
}
