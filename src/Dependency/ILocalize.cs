/*
 * Platform service contract for the current culture and time zone, the country list and setting
 * the locale.
 */
using System.Collections.Generic;
using System.Globalization;

namespace SELROZA.BendCalc.Dependency
{
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();
		System.TimeZoneInfo GetCurrentTimeZoneInfo();
		List<KeyValuePair<string, string>> GetAllCountries();
		void SetLocale(CultureInfo ci);
	}
}
