/*
 * Formats the day part of a date as an Arabic Umm al-Qura (Hijri) date with day name, day, month
 * name, year and a literal suffix, then passes it to NumbersHelper for "ar".
 */
using System;
using System.Globalization;
using WeltaTra.Helpers;

namespace WeltaTra.MarkupExtensions
{
    public static class ConvertToHijriDate
    {
        public static string TryConvertToHijriDate(DateTime DateConv)
        {
            try
            {
                var currCult = new CultureInfo(name: "ar-sa", useUserOverride: false).DateTimeFormat;
                currCult.Calendar = new UmAlQuraCalendar();
                currCult.ShortDatePattern = "ddd MM yyyy";
                return NumbersHelper.ConvertNumbersAndTimeToSpecificLanguage(DateConv.Date.ToString("ddd dd MMM yyyy هـ", currCult), "ar");
            }
            catch(Exception ex)
            {
                // Any failure, such as the culture not being available, yields an empty string
                // instead of an exception.
                return string.Empty;
            }
        }
    }
}
