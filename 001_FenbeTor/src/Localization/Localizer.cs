using System.Globalization;
using System.Resources;

namespace FenbeTor.Localization
{
    /// <summary>
    /// Translates the program's texts by key from its string table (Localizer.resx), in the
    /// language that ChangeLocale chose. Usable from static initialisers: until ChangeLocale is
    /// called, the current UI culture is used.
    /// </summary>
    public static class Localizer
    {
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(Localizer));
        private static CultureInfo culture;

        /// <summary>
        /// Chooses the language of the texts by culture name, for example "en-US".
        /// </summary>
        public static void ChangeLocale(string cultureName)
        {
            culture = CultureInfo.GetCultureInfo(cultureName);
        }

        /// <summary>
        /// Returns the text of the key, or null when the table has no such key.
        /// </summary>
        public static string GetTranslation(string key)
        {
            return resourceManager.GetString(key, culture);
        }
    }
}
