// Stands in for the native book engine: a mouse event handed to a renderer.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// What Init was given; the renderer answers with the cursor to show (MouseInfo).
    /// </summary>
    public class MouseEventClass : IMouseEvent, MouseEvent, IDisposable
    {
        private MouseInfo mouseInfo = new MouseInfo { CursorType = CursorType.Default };

        public MouseInfo MouseInfo
        {
            get { return this.mouseInfo; }
        }

        public void Init(MouseEventType mouseType, MouseButton MouseButton, int x, int y, ModifierFlags modifiers)
        {
            Type = mouseType;
            Button = MouseButton;
            X = x;
            Y = y;
            Modifiers = modifiers;
        }

        internal MouseEventType Type { get; private set; }
        internal MouseButton Button { get; private set; }
        internal int X { get; private set; }
        internal int Y { get; private set; }
        internal ModifierFlags Modifiers { get; private set; }

        internal CursorType CursorType
        {
            set { this.mouseInfo.CursorType = value; }
        }

        public void Dispose()
        {
        }
    }
}
