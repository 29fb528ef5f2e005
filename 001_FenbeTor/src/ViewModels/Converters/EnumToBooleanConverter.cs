using System;
using System.Globalization;
using System.Windows.Data;

namespace FenbeTor.ViewModels.Converters
{
	/// <summary>
	/// Two-way converter between an enum value and whether it is the member that the parameter
	/// names. Checking sets that member; unchecking sets nothing.
	/// </summary>
	public class EnumToBooleanConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return value.ToString() == (string)parameter;
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return (bool)value ? Enum.Parse( targetType, (string)parameter ) : Binding.DoNothing;
		}
	}
}
