using System;
using Torvoza.Fgs.Agent;

namespace Torvoza.Core
{
    public static class ConvertService
    {
        /// <summary>"" for null and DBNull.</summary>
        public static string ConvertToString(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>0 when the value is not a number.</summary>
        public static int ConvertToInt(object value)
        {
            return decimal.TryParse(ConvertToString(value), out decimal number) ? (int)number : 0;
        }
    }

    public static class LanguageManager
    {
        /// <summary>The text in the current language. Only Chinese ships, so it is the default text.</summary>
        public static string GetLanguage(string module, string key, string defaultText)
        {
            return defaultText;
        }
    }

    public static class GlobalObject
    {
        /// <summary>The signed-in user, set by the start program.</summary>
        public static string UserID { get; set; }
    }

    public static class CacheManager
    {
        private static int? maxSizeCount;

        /// <summary>The number of size columns S1..Sn, read once.</summary>
        public static int MaxSizeCount
        {
            get { return (maxSizeCount ?? (maxSizeCount = Generic.GetMaxSizeCount())).Value; }
        }
    }
}
