/*
 * Connects the WPF book reader view to a BookReaderPresenter in both directions. The presenter
 * pushes state in through the IBookReaderView members (page count, page, fit, font size, cursor,
 * surface refresh), and each of these forwards to a toolbar view model or raises PropertyChanged
 * for bindings. User input comes back through lazily built RelayCommands that unpack the command
 * parameter and call the presenter with integer pixel positions or scroll values. A single
 * ScrollBarViewModel is shared as the Scroll interface, the bound scroll bar and the bottom
 * toolbar's scroll model. BottomToolbarViewModel and SideToolbarViewModel must be assigned before
 * the presenter sets pages, fit or font size, since those setters dereference them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Dalrifen.BookEngine;
using CursorType = Dalrifen.BookEngine.CursorType;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FenbeTor.ViewModels
{
	/// <summary>
	/// Acts as both the presenter's view interface and the WPF binding source, so one instance must
	/// serve both sides.
	/// </summary>
	internal sealed class BookReaderViewModel : IBookReaderView, INotifyPropertyChanged
	{
		// Amount to adjust scroll after pressing the up or down buttons
		public const double ScrollLineChange = 0.1;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Created on first read of Surface and reused afterwards; UpdateSize and Bitmap cast it
		/// back to the concrete Surface type.
		/// </summary>
		ISurface surface;
		ScrollBarViewModel scrollBarViewModel;
		BookReaderPresenter presenter;

		RelayCommand setScrollCommand;
		RelayCommand mouseMoveCommand;
		RelayCommand mouseDownCommand;
		RelayCommand mouseUpCommand;
		RelayCommand nextLineCommand;
		RelayCommand previousLineCommand;
		BookReaderBottomToolbarViewModel bottomToolbarViewModel;
		/// <summary>
		/// Starts as LeftToRight; the setter also copies any new value to the bottom toolbar.
		/// </summary>
		PageProgressionDirection pageProgressionDirection = PageProgressionDirection.LeftToRight;

		public BookReaderViewModel( BookReaderPresenter presenter )
		{
			this.presenter = presenter;

			scrollBarViewModel = new ScrollBarViewModel();

			// Both factors are 1.0, so ActualDpiX and ActualDpiY start at 96 until a zoom changes
			// them.
			UpdateActualDpi( 1.0, 1.0 ); // These are the dpis relative to 96
		}

		public bool IsPdf { get { return presenter.IsPdf; } }

		public bool IsEpub { get { return presenter.IsEpub; } }

		#region IBookReaderView
		public ISurface Surface
		{
			get
			{
				if ( surface == null )
				{
					surface = new Surface( this );
				}

				return surface;
			}
		}

		public IScrollable Scroll
		{
			get
			{
				// Returns the same instance as ScrollBarViewModel, so presenter scroll updates
				// reach the bound scroll bar directly.
				return scrollBarViewModel;
			}
		}

		public ScrollBarViewModel ScrollBarViewModel
		{
			get
			{
				return scrollBarViewModel;
			}
		}

		public int PageCount
		{
			private get
			{
				// Page count lives only in the bottom toolbar, so this view model keeps no copy of
				// its own.
				return BottomToolbarViewModel.TotalPages;
			}
			set
			{
				BottomToolbarViewModel.TotalPages = value;
			}
		}

		public int Page
		{
			get
			{
				// Converts the toolbar's 1-based number back to the presenter's 0-based index, so
				// a toolbar page of 5 reads as 4.
				return BottomToolbarViewModel.CurrentPage - 1;
			}
			set
			{
				// The presenter gives the 0-based page index; the bottom toolbar shows the 1-based
				// page number, so setting Page = 4 shows page 5.
				BottomToolbarViewModel.CurrentPage = value + 1;
			}
		}

		public FitTypes Fit
		{
			set
			{
				// Write-only; the value is stored only in the side toolbar's rendering settings.
				SideToolbarViewModel.RenderingSettings.Fit = value;
			}
		}

		public double BookFontSize
		{
			set
			{
				SideToolbarViewModel.RenderingSettings.BookFontSize = value;
			}
		}

		// Changes the mouse cursor
		public CursorType CursorType
		{
			set
			{
				System.Windows.Input.Cursor cursor;
				// Any CursorType missing from cursorDict falls back to the Arrow mapped for
				// Default. The notification is raised by hand because Cursor's private setter does
				// not raise one.
				Cursor = cursorDict.TryGetValue( value, out cursor ) ? cursor : cursorDict[CursorType.Default];
				RaisePropertyChanged( "Cursor" );
			}
		}

		// Forces query of Bitmap
		public void NotifySurfaceUpdate()
		{
			// Raising "Bitmap" makes bindings read the Bitmap getter again, which encodes a fresh
			// image from the surface.
			RaisePropertyChanged( "Bitmap" );
		}

		public Cursor Cursor { get; private set; }
		#endregion

		// Get the direction that pages progress
		public PageProgressionDirection PageProgressionDirection
		{
			get { return pageProgressionDirection; }
			set
			{
				pageProgressionDirection = value;
				// The bottom toolbar is kept in step so its page controls follow the same
				// direction as the reader.
				BottomToolbarViewModel.PageProgressionDirection = value;
				RaisePropertyChanged( "PageProgressionDirection" );
			}
		}

		#region Commands
		public ICommand SetScrollCommand
		{
			get
			{
				if ( setScrollCommand == null )
				{
					// The command parameter must be a boxed double, since the unboxing cast
					// accepts no other type.
					setScrollCommand = new RelayCommand( position => presenter.ScrollChanged( (double)position ) );
				}
				return setScrollCommand;
			}
		}

		public ICommand MoveMouseCommand
		{
			get
			{
				if ( mouseMoveCommand == null )
				{
					mouseMoveCommand = new RelayCommand( args =>
					{
						var ourArgs = (MouseEventArguments)args;
						// Coordinates are truncated to int. The drag flag is true only when
						// Modifiers equals exactly LeftButtonPressed.
						presenter.OnMouseMove( (int)ourArgs.Position.X, (int)ourArgs.Position.Y, ourArgs.Modifiers == MouseEventModifiers.LeftButtonPressed );
					} );
				}
				return mouseMoveCommand;
			}
		}

		public ICommand MouseDownCommand
		{
			get
			{
				if ( mouseDownCommand == null )
				{
					mouseDownCommand = new RelayCommand( args =>
					{
						var ourArgs = (MouseEventArguments)args;
						// A left press goes to the presenter. A right press instead queries the
						// selection and highlight under the pointer for the context menu. Any
						// other modifier value does nothing.
						if ( ourArgs.Modifiers == MouseEventModifiers.LeftButtonPressed ) //left click
						{
							presenter.OnMouseDown( (int)ourArgs.Position.X, (int)ourArgs.Position.Y );
						}
						else if( ourArgs.Modifiers == MouseEventModifiers.RightButtonPressed ) //right click
						{
							var selection = presenter.GetSelectionAt( (int)ourArgs.Position.X, (int)ourArgs.Position.Y );
							var highlight = presenter.GetHighlightAt( (int)ourArgs.Position.X, (int)ourArgs.Position.Y );

							this.ContextMenuViewModel.Selection = selection;
							this.ContextMenuViewModel.Highlight = highlight;
							// The menu opens only when something lies under the pointer; otherwise
							// it is set closed, with both properties null.
							this.ContextMenuViewModel.IsOpen = selection != null || highlight != null;
						}
					} );
				}
				return mouseDownCommand;
			}
		}

		public ICommand MouseUpCommand
		{
			get
			{
				if ( mouseUpCommand == null )
				{
					mouseUpCommand = new RelayCommand( args =>
					{
						var ourArgs = (MouseEventArguments)args;
						presenter.OnMouseUp( (int)ourArgs.Position.X, (int)ourArgs.Position.Y );
					} );
				}
				return mouseUpCommand;
			}
		}

		public ICommand NextLineCommand
		{
			get
			{
				if ( nextLineCommand == null )
				{
					// Steps by ScrollLineChange from the scroll bar's current value, for example
					// 0.35 to 0.45. No clamping happens here, and the presenter receives the raw
					// sum.
					nextLineCommand = new RelayCommand( a => presenter.ScrollChanged( this.ScrollBarViewModel.Value + ScrollLineChange ) );
				}
				return nextLineCommand;
			}
		}

		public ICommand PreviousLineCommand
		{
			get
			{
				if ( previousLineCommand == null )
				{
					previousLineCommand = new RelayCommand( a => presenter.ScrollChanged( this.ScrollBarViewModel.Value - ScrollLineChange ) );
				}
				return previousLineCommand;
			}
		}
		#endregion

		public BookToolbarViewModel ToolbarViewModel { get; set; }

		public BookSideToolbarViewModel SideToolbarViewModel { get; set; }

		public BookReaderBottomToolbarViewModel BottomToolbarViewModel
		{
			get
			{
				return bottomToolbarViewModel;
			}
			set
			{
				bottomToolbarViewModel = value;
				// Hands the shared scroll bar model to each newly assigned toolbar, so the value
				// must not be null.
				bottomToolbarViewModel.ScrollViewModel = scrollBarViewModel;
			}
		}

		public ContextMenuViewModel ContextMenuViewModel { get; set; }

		// Updates the size of the reader
		public void UpdateSize( Size size )
		{
			// The presenter relayouts only when Surface.UpdateSize returns true, so calls that do
			// not change the size are skipped.
			if ( ( (Surface)Surface ).UpdateSize( size ) )
			{
				presenter.UpdateSize();
			}
		}

		// Changes the current dpi based on a zoom factor
		public void UpdateActualDpi( double xFactor, double yFactor )
		{
			// A zoom factor scales the fixed 96 base, so an xFactor of 1.5 gives an ActualDpiX of
			// 144.
			ActualDpiX = BaseDpiX * xFactor;
			ActualDpiY = BaseDpiY * yFactor;
		}

		#region Surface Interface
		// Store the current bitmap as an ImageSource (binds with the current reader view)
		public ImageSource Bitmap
		{
			get
			{
				ImageSource image = null;

				// Each read encodes the surface bitmap as BMP into memory and decodes it again as
				// a new ImageSource.
				using ( var stream = new MemoryStream() )
				{
					BitmapEncoder bitmapEncoder = new BmpBitmapEncoder();
					bitmapEncoder.Frames.Add( BitmapFrame.Create( ( (Surface)Surface ).Bitmap ) );
					bitmapEncoder.Save( stream );
					stream.Seek( 0, SeekOrigin.Begin );
					// OnLoad reads all pixels before the using block disposes the stream.
					// IgnoreImageCache stops WPF from reusing an earlier decoded image.
					image = BitmapFrame.Create( stream, BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad );
				}

				return image;
			}
		}

		public double ActualDpiX { get; private set; }

		public double ActualDpiY { get; private set; }

		public double BaseDpiX
		{
			get { return 96; }
		}

		public double BaseDpiY
		{
			get { return 96; }
		}
		#endregion

		void RaisePropertyChanged( string propertyName )
		{
			if ( PropertyChanged != null )
			{
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}

		// Maps the CursorType to Mouse's cursor type
		static Dictionary<CursorType, System.Windows.Input.Cursor> cursorDict = new System.Collections.Generic.Dictionary<CursorType, System.Windows.Input.Cursor>()
			{
				{ CursorType.Pointer, System.Windows.Input.Cursors.Hand },
				{ CursorType.Default, System.Windows.Input.Cursors.Arrow },
				{ CursorType.Auto, System.Windows.Input.Cursors.Arrow },
				{ CursorType.NoCursor, System.Windows.Input.Cursors.Arrow },
				{ CursorType.Text, System.Windows.Input.Cursors.IBeam },
				{ CursorType.VerticalText, System.Windows.Input.Cursors.IBeam }
			};
	}
}
