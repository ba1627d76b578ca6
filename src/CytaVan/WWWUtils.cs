using System;
using System.Globalization;

namespace CytaVan
{
	/// <summary>
	/// Web-related helpers. The country code comes from the device's region settings, without a
	/// network request; "US" when the region is unknown.
	/// </summary>
	public class WWWUtils : CytaVan.MonoSingleton<WWWUtils>
	{
		private const string DefaultCountryCode = "US";

		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public string CountryCode { get; private set; }

		/// <summary>
		/// Sets CountryCode, then calls onComplete.
		/// </summary>
		public void InitializeCountryCode(Action onComplete)
		{
			CountryCode = DetectCountryCode();

			if (onComplete != null)
				onComplete();
		}

		/// <summary>
		/// Seconds since 1970-01-01 UTC as a local time.
		/// </summary>
		public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
		{
			return UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
		}

		static string DetectCountryCode()
		{
			try
			{
				string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
				// The invariant region reports "IV", which is no country.
				if (!string.IsNullOrEmpty(code) && code.Length == 2 && code != "IV")
					return code.ToUpperInvariant();
			}
			catch (ArgumentException)
			{
			}
			return DefaultCountryCode;
		}
	}
}
