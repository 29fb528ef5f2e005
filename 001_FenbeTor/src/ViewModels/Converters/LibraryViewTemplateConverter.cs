using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenbeTor.Presentation;

namespace FenbeTor.ViewModels.Converters
{
	/// <summary>
	/// One-way converter from the library view type to the style of the book list: the list style
	/// for List and the tile style for Thumbnail. The parameter is the book list, whose resources
	/// hold the styles.
	/// </summary>
	public class LibraryViewTemplateConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var styleKey = (LibraryViewType)value == LibraryViewType.Thumbnail ? "TileViewStyle" : "ListViewStyle";
			return ( (FrameworkElement)parameter ).FindResource( styleKey );
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			throw new NotSupportedException();
		}
	}
}
