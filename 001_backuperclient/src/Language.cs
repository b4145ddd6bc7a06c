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

    [Serializable]
    class Language
    {
        LanguageString language;
        CultureInfo cultureInfo;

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

        /// <summary>
        /// Gets the CultureInfo for the current language.
        /// </summary>
        /// <returns>Culture info for the current language</returns>
        public CultureInfo getCurrentCultureInfo()
        {
            if (cultureInfo == null)
            {
                cultureInfo = getCultureInfoFromLanguageString(language);
            }
            return cultureInfo;
        }

        /// <summary>
        /// Gets the culture info from language string.
        /// </summary>
        /// <param name="lang">Language to get from</param>
        /// <returns></returns>
        private CultureInfo getCultureInfoFromLanguageString(LanguageString lang)
        {
            switch (lang)
            {
                case LanguageString.Polish:
                    return CultureInfo.CreateSpecificCulture("pl-PL");
                case LanguageString.Default:
                    return CultureInfo.CreateSpecificCulture("pl-PL");
                case LanguageString.English:
                    return CultureInfo.CreateSpecificCulture("en-US");
                default:
                    return CultureInfo.CreateSpecificCulture("en-US");
            }
        } 
    }
}
