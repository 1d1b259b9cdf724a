/*
 * Maps a sequence description string to an application brush, choosing a text or face brush from
 * the converter parameter.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Text;



namespace ClassicSkin
{
public class SeqDescriptionToBrushConverter : IValueConverter
{
	private enum TypeOfValue
	{
		Anchor	= 0,
		Ref1	= 1,
		Ref2	= 2,
		RefMore	= 3,
	}

	#region IValueConverter Members

	public object Convert( object value, Type targetType, object parameter,CultureInfo culture )
	{
		// The parameter must be a string; one starting with F in any case selects the text brush.
		var		forText		= (parameter as String).StartsWith( "F", StringComparison.OrdinalIgnoreCase );
		var		typeOfValue	= TypeOfValue.Anchor;
		var		descriptionString	= value as String;

		if ( descriptionString != null && descriptionString.Length > 0 && descriptionString[0] == 'R' )
		{
			// if it's a reference, then the type is reference
			typeOfValue	= ( TypeOfValue )( ( descriptionString[1] == '1' ) ? TypeOfValue.Ref1 : ( ( descriptionString[1] == '2' ) ? TypeOfValue.Ref2 : TypeOfValue.RefMore ) );
		}
		var		resKey	= new StringBuilder( "IVSequBtn" );
		resKey.Append( forText ? "Text" : "Face" );
		// Appends the enum name: value "R2a" with parameter "Face" gives IVSequBtnFaceRef2Brush;
		// null, empty or non-R values give Anchor.
		resKey.Append( typeOfValue );
		resKey.Append( "Brush" );

		// Returns null when no resource has that key or it isn't a Brush.
		return	Application.Current.TryFindResource( resKey.ToString() ) as Brush;
	}

	public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
	{
		throw new NotImplementedException();
	}

	#endregion
}
}
