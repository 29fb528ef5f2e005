using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenbeTor.ViewModels.Converters
{
	/// <summary>
	/// One-way converter from a search result quotation to a TextBlock that shows the found text in
	/// bold. The quotation is escaped XML text with the found text between bold markers.
	/// </summary>
	public class QuotationConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var text = ( (string)value ).Replace( "__BOLD_BEGIN__", "<Bold>" ).Replace( "__BOLD_END__", "</Bold>" );
			return XamlReader.Parse( "<TextBlock xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" + text + "</TextBlock>" );
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			throw new NotSupportedException();
		}
	}
}
