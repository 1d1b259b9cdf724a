/*
 * Guid.NewGuid gives these identifiers new values each time the process starts, so they differ
 * between runs.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Dictionary.Control
	{
	public static class OverlayIds
		{
		public static readonly Guid WindowLevel = Guid.NewGuid();
		public static readonly Guid MouseTranslationOverlay = Guid.NewGuid();
		}
	}
