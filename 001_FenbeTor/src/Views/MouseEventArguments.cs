/*
 * Pairs a mouse position with the modifiers active for a mouse event.
 */
using System.Windows;

namespace FenbeTor.Views
{
    struct MouseEventArguments
    {
        public Point Position { get; set; }
        public MouseEventModifiers Modifiers { get; set; }
    }
}
