/*
 * Static helpers that turn raw numbers and dates into display text. Byte counts become B, KB, MB
 * or GB strings, with two decimals only when the value is not whole; bytesToString handles whole
 * bytes and passes anything from 1024 up to kiloBytesToString for the remaining unit steps. Second
 * counts become compact d/h/m/s durations, and timestamps become localized text with a relative
 * day word when they are near today. Localized words come from Config.Cfg.RM, and the date layout
 * follows the language in Config.Cfg.Settings. A random uppercase password generator and fixed
 * wildcard lists of file types sit alongside.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace backuper_client
{
    class SizeConverter
    {
        /// <summary>
        /// Builds a string of size letters, each in A–Z. Four random bytes give a uint, and
        /// dividing by 2^32 maps it to a fraction in [0, 1), so floor(26 * fraction + 65) lands in
        /// 65..90. For example, a uint at half the range gives fraction 0.5 and code 78, the letter
        /// N. A size of zero or less returns an empty string.
        /// </summary>
        public static string GenerateRandomPassword(int size)
        {
            StringBuilder builder = new StringBuilder();
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);
                    double fraction = BitConverter.ToUInt32(buffer, 0) / ((double)uint.MaxValue + 1);
                    char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * fraction + 65)));
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }
        /// <summary>
        /// Values under 1024, including negatives, are printed as whole bytes. Larger values are
        /// divided by 1024 and formatted by kiloBytesToString; for example, 1536 becomes 1.5 KB and
        /// is shown as 1.50 KB.
        /// </summary>
        public static string bytesToString(long bytes)
        {
            if (bytes < 1024)
            {
                return bytes + " B";
            }
            else
            {
                double f_bytes = ((double)bytes) / 1024;
                return kiloBytesToString(f_bytes);
            }
        }
        /// <summary>
        /// Steps up by 1024 at most twice, to MB and then to GB. The format depends on whether the
        /// value has a fraction: '#0.00' when it does, and '#0' (rounded, no decimals) when it does
        /// not. Numbers use the current culture's decimal separator.
        /// </summary>
        public static string kiloBytesToString(double kiloBytes)
        {
            if (kiloBytes >= 1024)
            {
                // From here on, kiloBytes holds megabytes.
                kiloBytes /= 1024;
                if (kiloBytes >= 1024)
                {
                    // For example, 1536 MB leaves a remainder of 512 and gives 1.50 GB, while 2048
                    // MB leaves none and gives 2 GB.
                    if ((kiloBytes) % 1024 > 0)
                    {
                        return (kiloBytes / 1024).ToString("#0.00") + " GB";
                    }
                    else
                    {
                        return ((kiloBytes) / 1024).ToString("#0") + " GB";
                    }

                }
                else
                {
                    // Multiplying back gives the kilobyte count, so this asks whether the
                    // kilobytes are a whole multiple of 1024. For example, 1024 KB shows as 1 MB
                    // and 1536 KB as 1.50 MB.
                    if ((kiloBytes * 1024) % 1024 > 0)
                    {
                        return ((kiloBytes) ).ToString("#0.00") + " MB";
                    }
                    else
                    {
                        return (kiloBytes ).ToString("#0") + " MB";
                    }
                }
            }
            else
            {
                // Casting to long drops the fraction, so any remainder means a non-whole value:
                // 1.5 shows as 1.50 KB and 512 as 512 KB.
                if (kiloBytes - (long)kiloBytes > 0)
                {
                    return kiloBytes.ToString("#0.00") + " KB";
                }
                else
                {
                    return kiloBytes.ToString("#0") + " KB";
                }

            }
        }
        /// <summary>
        /// Zero seconds left is shown as the localized finishing text instead of a duration.
        /// </summary>
        public static string secondsToTimeNotZero(double eta)
        {
            if (eta == 0)
            {
                return Config.Cfg.RM.GetString("SizeConverterFinishing");
            }
            return secondsToTime(eta);
        }
        /// <summary>
        /// Shows only the units that matter: days when there are any, hours once there are hours or
        /// days, minutes once there are minutes or hours, and seconds only while the total is under
        /// an hour. For example, 3725 gives '1 h 2 m ', 65 gives '1 m 5 s' and 0 gives '0 s'.
        /// </summary>
        public static string secondsToTime(double eta)
        {
            string day = string.Empty;
            string hours = string.Empty;
            string minutes = string.Empty;
            string seconds = string.Empty;
            TimeSpan myTS;
            // TimeSpan.FromSeconds throws for NaN or out-of-range values, and those are shown as
            // '...'.
            try
            {
               myTS = TimeSpan.FromSeconds(eta);
            }
            catch
            {
                return "...";
            }

            if (myTS.Days > 0)
            {
                day = myTS.Days.ToString() + " d ";
            }
            if (myTS.Hours > 0 || myTS.Days > 0)
            {
                hours = myTS.Hours.ToString() + " h ";
            }
            if (myTS.Minutes > 0 || myTS.Hours > 0)
            {
                minutes = myTS.Minutes.ToString() + " m ";
            }
            if (myTS.Hours == 0 && myTS.Days == 0)
            {
                seconds = myTS.Seconds.ToString() + " s";
            }
            return day + hours + minutes + seconds;
        }

        /// <summary>
        /// Picks a relative word when time is within two days of today, judged by day-of-year
        /// numbers. Polish output uses a 24-hour clock and English a 12-hour clock without a
        /// leading zero. Without a relative word, both print the weekday and dd/MM/yyyy before the
        /// time. Any other language always prints the full date and drops the relative word.
        /// </summary>
        public static string dayToText(DateTime time)
        {
            DateTime now = DateTime.Now;
            string day_text = string.Empty;
            string retur = string.Empty;

            if (time.DayOfYear == now.DayOfYear)
            {
                day_text = Config.Cfg.RM.GetString("Today");
            }

            if (time.DayOfYear < now.DayOfYear)
            {
                if (time.DayOfYear + 1 == now.DayOfYear)
                {
                    day_text = Config.Cfg.RM.GetString("Yesterday");
                }
                if (time.DayOfYear + 2 == now.DayOfYear)
                {
                    day_text = Config.Cfg.RM.GetString("Day_before_yesterday");
                }
            }
            if (time.DayOfYear > now.DayOfYear)
            {
                if (time.DayOfYear - 1 == now.DayOfYear)
                {
                    day_text = Config.Cfg.RM.GetString("Tomorrow");
                }
                if (time.DayOfYear - 2 == now.DayOfYear)
                {
                    day_text = Config.Cfg.RM.GetString("Day_after_tomorrow");
                }
            }
            if (Config.Cfg.Settings.Language.getCurrentLanguageString() == LanguageString.Polish)
            {
                if (day_text == string.Empty)
                {
                    retur = time.ToString("dddd dd/MM/yyyy   HH:mm:ss tt", CultureInfo.CurrentUICulture);
                }
                else
                {
                    retur = day_text + " " + time.ToString("HH:mm:ss tt", CultureInfo.CurrentUICulture);
                }
            }
            else if (Config.Cfg.Settings.Language.getCurrentLanguageString() == LanguageString.English)
            {
                if (day_text == string.Empty)
                {
                    retur = time.ToString("dddd dd/MM/yyyy   %h:mm:ss tt", CultureInfo.CurrentUICulture);
                }
                else
                {
                    retur = day_text + " " + time.ToString("%h:mm:ss tt", CultureInfo.CurrentUICulture);
                }
            }
            else
            {
                retur = time.ToString("dddd dd/MM/yyyy   HH:mm:ss", CultureInfo.CurrentUICulture);
            }
            return retur;
        }



        /// <summary>
        /// Unlike secondsToTime, seconds are always printed and there is no space before each unit
        /// letter. Only the Hours, Minutes and Seconds components are read; for example, 3605 s
        /// gives '1h 0m 5s' and 65 s gives '1m 5s'.
        /// </summary>
        public static string timeToText(TimeSpan t)
        {
            string retur = "";
            if (t.Hours != 0)
            {
                retur += t.Hours + "h ";
            }
            if (t.Minutes != 0 || t.Hours != 0)
            {
                retur += t.Minutes + "m ";
            }
            retur += t.Seconds + "s";
            return retur;
        }

    }
    /// <summary>
    /// Comma-separated wildcard patterns grouped by content: video, audio, image, document and
    /// archive extensions, plus system file names and '~*'. Each string ends with ', ', so joined
    /// lists stay separated.
    /// </summary>
    public static class PresetFilterFileTypes
    {
        public static string Ext_Filmy = "*.asf, *.avi, *.mov, *.mpg, *.mkv, *.mpeg, *.flv, *.divx, " +
            "*.mp4, *.x264, *.wmv, *.3gp, *.ogm, *.qt, *.rm, *.rmvb, *.xvid, *.m2v, *.m4v, *.ogv, ";
        public static string Ext_Muzyka = "*.mp3, *.wma, *.aif, *.aiff, *.aifc, *.aifr, *.mp2, *.wav, *.midi, *.mid, *.ogg, *.mpc, *.flac, ";
        public static string Ext_Fotki = "*.bmp, *.jpg, *.jpeg, *.gif, *.png, *.psd, *.cdr, ";
        public static string Ext_Dokumenty = "*.docx, *.ppsx, *.xlsx, " +
            "*.doc, *.pps, *.ppt, *.htm, *.html, *.xls, *.csv, *.txt, *.ods, *.odt, *.pdf, *.rtf, *.dot, ";
        public static string Ext_Archiwa = "*.7z, *.gz, *.bz, *.gzip, *.jar, *.rar, *.tar, *.tgz, *.zip, *.tar.gz, *.tar.bz, ";
        public static string Pliki_Systemowe = "Thumbs.db, desktop.ini, pagefile.sys, hiberfil.sys, ~*, ";
    }
}
