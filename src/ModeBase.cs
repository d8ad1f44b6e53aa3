namespace LangStrResource
{
    public class ModeBase
    {
        /// <summary>
        /// Only the default language ships, so the given text is the text in the current language.
        /// </summary>
        public static string GetLangStrEx(string text, string key)
        {
            return text;
        }
    }
}
