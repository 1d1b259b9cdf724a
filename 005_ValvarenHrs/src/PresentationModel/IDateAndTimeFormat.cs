namespace Valvaren.Hrs.PresentationModel
{
	using DomainObjects;
	/// <summary>
	/// The first member is pinned to zero and the rest follow in order, so reordering changes
	/// stored numeric values.
	/// </summary>
	public enum DateFormatSettings
	{
		YyyyMmDd = 0,
		DdMmYyyy,
		MmDdYyyy,
		// The formats 019's DateTimeHelper also maps, after the first three so their stored
		// values stay as they were.
		DdMmmYy,
		DdMmmYyyy,
		MmmDdYy,
		MmmDdYyyy,
		MmDdYy,
		DdMmYy,
		YyMmDd,
		YyMmDdCompact,
		YyyyMmDdCompact,
		DdMmmmYy,
		DdMmmmYyyy,
		MmmmDdYy,
		MmmmDdYyyy,
	}

	/// <summary>
	/// The members ending in P are the variants beside the plain hour formats.
	/// </summary>
	public enum TimeFormatSettings
	{
		HhMm = 0,
		HhMmP,
		HhMmSs,
		HhMmSsP,
		LocalTime,
	}

	public interface IDateAndTimeFormat
	{
		DateFormatSettings DFormat { get; }
		TimeFormatSettings TFormat { get; }
		/// <summary>
		/// Separator is kept apart from the date and time format choices.
		/// </summary>
		string Separator { get; }
	}
}
