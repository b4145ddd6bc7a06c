namespace backuper_client
{
    using System;
    using System.Globalization;

    enum LanguageString : int
    {
        Default = 0,
        Polish,
        English
    }

    partial class Language
    {
        /// <summary>
        /// Gets the current language string.
        /// </summary>
        /// <returns></returns>
        public LanguageString getCurrentLanguageString()
        {
            return language;
        }

        /// <summary>
        /// Sets the current language as selected.
        /// </summary>
        /// <param name="lang">Selected language</param>
        public void setCurrentLanguage(LanguageString lang)
        {
            language = lang;
            cultureInfo = getCultureInfoFromLanguageString(lang);
        }
    }
}
