/*
 * Declares one routed UI command, Pin, with this static class as its owner type.
 */
using System.Windows.Input;

namespace ClassicSkin
{
public static class GalvotoWindowCaptionCommands
{
	public static RoutedUICommand	Pin		= new RoutedUICommand( "Pin", "Pin", typeof( GalvotoWindowCaptionCommands ) );
}
}
