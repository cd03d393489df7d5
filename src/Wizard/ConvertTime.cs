/*
 * Formats server times for display in the device's time zone (UTC times are converted, others are
 * shown as given), alone or as a "begin - end" term.
 */
using System;
using System.Globalization;

namespace Wizard
{
	public class ConvertTime
	{
		public enum FORMAT
		{
			TIME,
			DATE_SHORT,
			TIME_DATE_SHORT,
			TIME_DATE_LONG,
		}

		public static string ToLocal(DateTime time, FORMAT format)
		{
			DateTime local = time.Kind == DateTimeKind.Utc ? time.ToLocalTime() : time;
			switch (format)
			{
			case FORMAT.TIME:
				return local.ToString("HH:mm", CultureInfo.InvariantCulture);
			case FORMAT.DATE_SHORT:
				return local.ToString("M/d", CultureInfo.InvariantCulture);
			case FORMAT.TIME_DATE_SHORT:
				return local.ToString("M/d HH:mm", CultureInfo.InvariantCulture);
			default:
				return local.ToString("yyyy/M/d HH:mm", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// A server time given as text (e.g. a header value); text that is no time is shown as given.
		/// </summary>
		public static string ToLocal(string time, FORMAT format)
		{
			DateTime parsed;
			return DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsed) ? ToLocal(DateTime.SpecifyKind(parsed, DateTimeKind.Utc), format) : time;
		}

		public static string ToLocal(DateTime begin, DateTime end, FORMAT format)
		{
			return ToLocal(begin, format) + " - " + ToLocal(end, format);
		}
	}
}
