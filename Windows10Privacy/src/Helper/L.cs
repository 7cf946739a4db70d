using AbDefault;

namespace Windows10Privacy.Helper
{
    /// <summary>
    /// Texts in the current language.
    /// </summary>
    public static class L
    {
        /// <summary>
        /// The text for the key; the key itself when the language has none, so store apps show
        /// their package names.
        /// </summary>
        public static string g(string key)
        {
            return AbstractApplication.Language?.Current?.GetText(key) ?? key;
        }
    }
}
