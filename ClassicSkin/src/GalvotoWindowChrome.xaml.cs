/*
 * Code-behind for a resource dictionary whose template elements route their mouse and click events
 * here. Each handler gets the hosting Window from the sender's TemplatedParent, then drags,
 * closes, minimizes, or toggles it between normal and maximized. A title-bar double-click and the
 * maximize button use the same toggle, which first caps any unbounded maximum size near the work
 * area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;


namespace ClassicSkin
{
public partial class GalvotoWindowChrome : ResourceDictionary
{
	/// <summary>
	/// Extra pixels added to the work-area size when capping MaxHeight and MaxWidth; for a work
	/// area 1040 high, MaxHeight becomes 1045.
	/// </summary>
	const int	Gap2Maximized = 5;

	public GalvotoWindowChrome()
	{
		InitializeComponent();

	}

	private void titleBar_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		// The sender must sit inside a Window's control template, otherwise this cast throws.
		Window	targetWindow	= (Window)((FrameworkElement)sender).TemplatedParent;

		// DragMove needs the left button held down, which this event guarantees.
		targetWindow.DragMove();

		if ( e.ClickCount == 2 )
		{
			// NoResize and CanMinimize windows ignore double-clicks; every other mode falls
			// through to the toggle.
			switch ( targetWindow.ResizeMode )
			{
			case ResizeMode.NoResize:
			case ResizeMode.CanMinimize:
			return;

			default:
			break;
			}
			// double click; Maximise window
			targetWindow.SizeToContent	= SizeToContent.Manual;
			if ( targetWindow.WindowState == WindowState.Normal )
			{
				// Only limits left at their infinite default are capped; an explicit limit is
				// kept, and the cap stays after restoring.
				if ( Double.IsInfinity( targetWindow.MaxHeight ) )
				{
					targetWindow.MaxHeight	= SystemParameters.WorkArea.Height + Gap2Maximized;
				}
				if ( Double.IsInfinity( targetWindow.MaxWidth ) )
				{
					targetWindow.MaxWidth	= SystemParameters.WorkArea.Width + Gap2Maximized;
				}
				targetWindow.WindowState	= WindowState.Maximized;
			}
			else
			{
				targetWindow.WindowState	= WindowState.Normal;
			}

		}
	}

	private void dialogTitleBar_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
	{
		Window	targetWindow	= (Window)((FrameworkElement)sender).TemplatedParent;

		targetWindow.DragMove();
	}

	private void cmdClose_Click( object sender, RoutedEventArgs e )
	{
		Window	targetWindow	= (Window)((FrameworkElement)sender).TemplatedParent;

		targetWindow.Close();
	}

	private void cmdWinMax_Click( object sender, RoutedEventArgs e )
	{
		Window	targetWindow	= (Window)((FrameworkElement)sender).TemplatedParent;

		targetWindow.SizeToContent	= SizeToContent.Manual;
		// Same toggle as a title-bar double-click, but without the resize-mode check.
		if ( targetWindow.WindowState == WindowState.Normal )
		{
			if ( Double.IsInfinity( targetWindow.MaxHeight ) )
			{
				targetWindow.MaxHeight	= SystemParameters.WorkArea.Height + Gap2Maximized;
			}
			if ( Double.IsInfinity( targetWindow.MaxWidth ) )
			{
				targetWindow.MaxWidth	= SystemParameters.WorkArea.Width + Gap2Maximized;
			}
			targetWindow.WindowState	= WindowState.Maximized;
		}
		else
		{
			targetWindow.WindowState	= WindowState.Normal;
		}

	}

	private void cmdIconize_Click( object sender, RoutedEventArgs e )
	{
		Window	targetWindow	= (Window)((FrameworkElement)sender).TemplatedParent;

		targetWindow.WindowState	= WindowState.Minimized;	
	}

}
}
