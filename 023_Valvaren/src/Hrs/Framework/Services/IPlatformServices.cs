/*
 * Operating-system helpers. They cover raw memory copies, key and mouse state, mouse capture, and
 * timers that are stopped through the opaque object CreateTimer returns. They also disable the
 * screensaver for a WPF window, set the cursor position, and report double-click, caret and
 * physical memory values.
 */
using System;
using Valvaren.Hrs.Framework.Presentation;
using System.Windows;
using System.Threading;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IPlatformServices
	{
		void CopyMemory(IntPtr destination, IntPtr source, uint length);
		bool IsKeyOrMouseButtonPressed();
		bool AreAnyMouseButtonsPressed();
		bool IsMouseCaptured();
		object CreateTimer(int interval, TimerCallback timerDelegate);
		void StopTimer(object timerCookie);
		void DisableScreensaver(Window window);
		void SetCursorPosition(int x, int y);
		Size2 DoubleClickSize { get; }
		int DoubleClickTime { get; }
		int CaretBlinkTime { get; }
		UInt64 TotalPhysicalMemory { get; }
		UInt64 AvailablePhysicalMemory { get; }
	}
}
