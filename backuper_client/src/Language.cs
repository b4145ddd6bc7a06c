/*
 * Turns the stored language choice into a CultureInfo, building it on the first request and
 * reusing that instance afterwards.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

namespace backuper_client
{
	/// <summary>
	/// Serializable keeps the language; the cached culture is rebuilt from it after loading.
	/// </summary>
	[Serializable]
	partial class Language
	{
		LanguageString language;
        [NonSerialized]
        CultureInfo cultureInfo;

        public CultureInfo getCurrentCultureInfo()
        {
            // Once the cache is filled, a later change to language has no effect here until
            // cultureInfo is cleared.
            if (cultureInfo == null)
            {
                cultureInfo = getCultureInfoFromLanguageString(this.language);
            }

            return cultureInfo;
        }

        private CultureInfo getCultureInfoFromLanguageString(LanguageString lang)
        {
            switch (lang)
            {
                case LanguageString.Polish: return (CultureInfo.CreateSpecificCulture("pl-PL"));
                // Default resolves to the same pl-PL culture as Polish.
                case LanguageString.Default: return (CultureInfo.CreateSpecificCulture("pl-PL"));
                case LanguageString.English: return (CultureInfo.CreateSpecificCulture("en-US"));
                // Any value not listed above falls back to en-US.
                default: return (CultureInfo.CreateSpecificCulture("en-US"));
            }
        }
	}
}
