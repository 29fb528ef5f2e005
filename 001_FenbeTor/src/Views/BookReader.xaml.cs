/*
 * Shows a page image and turns scroll bar, keyboard, wheel and mouse input into commands on the
 * view model held in DataContext, which it also keeps told of the drawable surface size. Surface
 * sizes and mouse points are measured in logical units and converted to device pixels with a
 * matrix read on Loaded. Size and visibility changes restart a short timer, so a burst of resizes
 * ends in one UpdateViewSize call. Input handlers move focus back to the image so the key handler
 * keeps receiving keystrokes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    /// <summary>
    /// Displays a book page and handles its scrolling and mouse input.
    /// </summary>
    public partial class BookReader : Page
    {
        /// <summary>
        /// Debounce timer: each ScheduleResize call restarts its 10 ms interval, and the tick stops
        /// it and pushes the new size once.
        /// </summary>
        private readonly DispatcherTimer resizeTimer;

        /// <summary>
        /// Logical-to-device matrix read in UserControl_Loaded; GetPhysicalSize, GetPhysicalPoint
        /// and UpdateViewModelSize all scale with it.
        /// </summary>
        private Matrix transformToDevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="BookReader"/> class.
        /// </summary>
        public BookReader()
        {
            // This call is required by the designer.
            InitializeComponent();

            // Created disabled, so nothing ticks until ScheduleResize starts it.
            this.resizeTimer = new DispatcherTimer()
                                   {
                                       Interval = new TimeSpan(0, 0, 0, 0, 10),
                                       IsEnabled = false
                                   };
            this.resizeTimer.Tick += this.ResizeTimer_Tick;
            // Each new view model hands its context menu and side toolbar sub-models to those
            // controls, so they bind to their own parts of it.
            this.DataContextChanged += (a, b) =>
                {
                    var vm = this.BookReaderViewModel;
                    this.contextMenu.DataContext = vm.ContextMenuViewModel;
                    this.sideToolbar.DataContext = vm.SideToolbarViewModel;
                };
            this.LayoutUpdated += (a, b) =>
                {
                    // The scroll bar's Track exists only after its template is applied; from then
                    // on the view model is given the Thumb whenever its stored instance differs
                    // from the live one.
                    if (this.scrollBar.Track != null
                        && !this.scrollBar.Track.Thumb.Equals(this.BookReaderViewModel.ScrollBarViewModel.Thumb))
                    {
                        this.BookReaderViewModel.ScrollBarViewModel.Thumb = this.scrollBar.Track.Thumb;
                    }
                };
        }

        private void SetAppropriateScalingMode()
        {
            // Puts nearest-neighbour scaling on the page image, so WPF does not smooth the bitmap
            // when it is stretched.
            if (Enum.IsDefined(typeof(BitmapScalingMode), BitmapScalingMode.NearestNeighbor))
            {
                RenderOptions.SetBitmapScalingMode(this.image, BitmapScalingMode.NearestNeighbor);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Must be read before UpdateViewSize below, which scales the surface size with this
            // matrix.
            this.transformToDevice = this.GetTransformToDeviceMatrix();

            this.SetAppropriateScalingMode();

            this.ContextMenu.IsEnabled = true;
            this.contextMenu.FlowDirection = this.FlowDirection;

            var vm = this.BookReaderViewModel;
            var scrollBarViewModel = vm.ScrollBarViewModel;
            // The scroll bar is shown only when the view model reports a PDF.
            scrollBarViewModel.Visible = vm.IsPdf;

            this.UpdateViewSize();
            this.resizeTimer.Tick += this.ResizeTimer_Tick;

            this.image.Focus();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Size.Empty is passed through unrounded by UpdateViewModelSize.
            this.UpdateViewModelSize(Size.Empty);
            this.resizeTimer.Tick -= this.ResizeTimer_Tick;
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.BookReaderViewModel.SetScrollCommand.Execute(e.NewValue);

            // Focus returns to the image so arrow and page keys keep reaching Image_OnKeyDown.
            this.image.Focus();
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheeling away from the user gives a positive Delta, so with Delta 120 and value 5
            // the new value is 5 minus ScrollLineChange. Only the sign of Delta counts, not its
            // size.
            this.BookReaderViewModel.SetScrollCommand.Execute(this.scrollBar.Value - BookReaderViewModel.ScrollLineChange * Math.Sign(e.Delta));

            this.image.Focus();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ScheduleResize();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                this.ScheduleResize();
            }
        }

        private void ResizeTimer_Tick(object sender, EventArgs e)
        {
            // Disabling here means a burst of resize events yields a single size update.
            this.resizeTimer.IsEnabled = false;
            this.UpdateViewSize();
        }

        private void Image_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Each key is assumed handled; the default branch clears this so other keys keep
            // routing.
            e.Handled = true;

            var newValue = 0.0;
            ScrollEventType scrollType = ScrollEventType.ThumbPosition;

            switch (e.Key)
            {
                case Key.Home:
                    {
                        scrollType = ScrollEventType.First;
                        newValue = this.scrollBar.Minimum;
                        break;
                    }

                case Key.Prior:
                    {
                        scrollType = ScrollEventType.LargeDecrement;
                        newValue = this.scrollBar.Value - this.scrollBar.LargeChange;
                        break;
                    }

                case Key.Up:
                    {
                        scrollType = ScrollEventType.SmallDecrement;
                        newValue = this.scrollBar.Value - BookReaderViewModel.ScrollLineChange;
                        break;
                    }

                case Key.Left:
                    {
                        scrollType = ScrollEventType.LargeDecrement;
                        // Moves back to the previous whole value: 3.4 gives 3, and 3.0 gives
                        // Floor(2.99) = 2, so a value already on a whole number still moves.
                        newValue = Math.Floor(this.scrollBar.Value - 0.01);
                        break;
                    }

                case Key.Next:
                    {
                        scrollType = ScrollEventType.LargeIncrement;
                        newValue = this.scrollBar.Value + this.scrollBar.LargeChange;
                        break;
                    }

                case Key.Down:
                    {
                        scrollType = ScrollEventType.SmallIncrement;
                        newValue = this.scrollBar.Value + BookReaderViewModel.ScrollLineChange;
                        break;
                    }

                case Key.Right:
                    {
                        scrollType = ScrollEventType.LargeIncrement;
                        // Moves on to the next whole value: 3.4 gives 4, and 3.0 gives
                        // Ceiling(3.01) = 4.
                        newValue = Math.Ceiling(this.scrollBar.Value + 0.01);
                        break;
                    }

                case Key.End:
                    {
                        scrollType = ScrollEventType.Last;
                        newValue = this.scrollBar.Maximum;
                        break;
                    }

                default:
                    e.Handled = false;
                    break;
            }
            if (e.Handled)
            {
                // Keys reuse the scroll bar handler, so they take the same SetScrollCommand path;
                // that handler reads only NewValue, not the scroll type.
                this.scrollBar_Scroll(this, new ScrollEventArgs(scrollType, newValue));
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Handled is set before any button checks, so the event stops routing even when no
            // command runs.
            e.Handled = true;

            this.image.Focus();

            MouseEventModifiers modifiers;
            // If both buttons are down, the left button takes precedence.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                modifiers = MouseEventModifiers.LeftButtonPressed;
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                modifiers = MouseEventModifiers.RightButtonPressed;
            }
            else
            {
                // Other buttons, such as the middle one, send no command.
                return;
            }

            var position = this.GetMousePosition(e);
            this.BookReaderViewModel.MouseDownCommand.Execute(new MouseEventArguments
            {
                Position = position,
                Modifiers = modifiers
            });
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            e.Handled = true;

            var position = this.GetMousePosition(e);
            // Release sends only the position, with no button modifiers.
            BookReaderViewModel.MouseUpCommand.Execute(new MouseEventArguments
            {
                Position = position
            });
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Handled = true;

            var position = this.GetMousePosition(e);
            // Only the left button counts as dragging; any other state is sent as None.
            var modifiers = e.LeftButton == MouseButtonState.Pressed ? MouseEventModifiers.LeftButtonPressed : MouseEventModifiers.None;
            this.BookReaderViewModel.MoveMouseCommand.Execute(new MouseEventArguments
            {
                Position = position,
                Modifiers = modifiers
            });
        }

        private BookReaderViewModel BookReaderViewModel
        {
            // The cast throws if DataContext holds another type and yields null when it is unset.
            get { return (BookReaderViewModel)this.DataContext; }
        }

        private void ScheduleResize()
        {
            // Stop then Start restarts the interval, so the tick fires only 10 ms after the last
            // call.
            this.resizeTimer.IsEnabled = true;
            this.resizeTimer.Stop();
            this.resizeTimer.Start();
        }

        private Matrix GetTransformToDeviceMatrix()
        {
            // A temporary HwndSource with default parameters supplies the device transform and is
            // disposed right after.
            using (var source = new HwndSource(new HwndSourceParameters()))
            {
                return source.CompositionTarget.TransformToDevice;
            }
        }

        private Size GetPhysicalSize(Size logicalSize)
        {
            // Transforming a Vector applies only the matrix scale, not its offsets, so sizes and
            // points are scaled without shifting.
            return (Size)this.transformToDevice.Transform((Vector)logicalSize);
        }

        private Point GetPhysicalPoint(Point logicalPoint)
        {
            return (Point)this.transformToDevice.Transform((Vector)logicalPoint);
        }

        private void UpdateViewSize()
        {
            var physicalSize = this.GetPhysicalSize(this.CalcSurfaceSize());
            this.UpdateViewModelSize(physicalSize);
        }

        private Size CalcSurfaceSize()
        {
            Size logicalSize = this.grid.RenderSize;
            var scrollBarWidth = this.scrollBar.Visibility == Visibility.Visible ? this.scrollBar.Width : 0;
            Size updatedSize = logicalSize;
            // Only width is reduced. With a grid 800 wide, a visible 17-wide scroll bar and
            // 10-wide borders on each side, 800 - 17 - 10 - 10 = 763; the result never drops below
            // 0. Height is kept.
            updatedSize.Width = Math.Max(logicalSize.Width - scrollBarWidth - this.leftBorder.ActualWidth - this.rightBorder.ActualWidth, 0);
            return new Size(updatedSize.Width, updatedSize.Height);
        }

        private Point GetMousePosition(MouseEventArgs e)
        {
            return this.GetPhysicalPoint(e.GetPosition(this.image));
        }

        private void UpdateViewModelSize(Size newSize)
        {
            // M11 and M22 are the horizontal and vertical device scale factors, for example 1.5 at
            // 144 DPI.
            this.BookReaderViewModel.UpdateActualDpi(this.transformToDevice.M11, this.transformToDevice.M22);

            // Size.Empty is skipped because changing the width or height of the empty size throws.
            if (!newSize.IsEmpty)
            {
                // Rounds up to whole pixels: 763 logical units at scale 1.5 give 1144.5, which
                // becomes 1145.
                newSize.Width = Math.Ceiling(newSize.Width);
                newSize.Height = Math.Ceiling(newSize.Height);
            }
            this.BookReaderViewModel.UpdateSize(newSize);
        }
    }
}
