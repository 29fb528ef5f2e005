/*
 * Negates bound values for WPF: int, long and double arithmetically and bool logically. Null
 * passes through unchanged, and any other type throws ArgumentException. ConvertBack runs the same
 * conversion, because applying either negation twice gives back the original value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenbeTor.ViewModels.Converters
{
	public class NegateConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if( value == null )
			{
				return null;
			}
			// Each as-cast matches only its exact boxed type, so a boxed short or float matches
			// none of them and reaches the exception.
			var ival = value as int?;
			if( ival.HasValue )
			{
				return Negate( ival.Value );
			}
			var lval = value as long?;
			if( lval.HasValue )
			{
				return Negate( lval.Value );
			}
			var dval = value as double?;
			if( dval.HasValue )
			{
				return Negate( dval.Value );
			}
			var bval = value as bool?;
			if( bval.HasValue )
			{
				return Negate( bval.Value );
			}
			throw new ArgumentException( "Can't negate " + value + ". Unsupported data type." );
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			return Convert( value, targetType, parameter, culture );
		}

		private int Negate( int arg )
		{
			return -arg;
		}

		private double Negate( double arg )
		{
			return -arg;
		}

		private bool Negate( bool arg )
		{
			return !arg;
		}

		private long Negate( long arg )
		{
			return -arg;
		}
	}
}
