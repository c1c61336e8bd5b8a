/*
 * Loads the UI strings for a language and merges them into a window's resources.
 */
using System;
using System.Windows;

namespace Signature_Wizard
{
    class Shared
    {
        /// <summary>
        /// oSender is cast to Window without a check; each call adds one more dictionary rather
        /// than replacing earlier ones.
        /// </summary>
        internal static void SetLanguageDictionary(string sLang, object oSender)
        {
            string sLanguage;

            // A null sLang falls back to the current thread's culture name, e.g. "de-DE".
            if (sLang == null)
            {
                sLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            }
            else
            {
                sLanguage = sLang;
            }

            var langRsrc = new ResourceDictionary();

            // Lower-casing makes the match case-insensitive, so "DE-de" picks Strings-DE.xaml;
            // every other culture uses Strings.xaml.
            switch (sLanguage.ToLower())
            {
                case "en-us":
                    langRsrc.Source = new Uri(@"..\LangResources\Strings.xaml",
                                   UriKind.Relative);
                    break;
                case "de-de":
                    langRsrc.Source = new Uri(@"..\LangResources\Strings-DE.xaml",
                                   UriKind.Relative);
                    break;
                default:
                    langRsrc.Source = new Uri(@"..\LangResources\Strings.xaml",
                                   UriKind.Relative);
                    break;
            }

            ((Window)oSender).Resources.MergedDictionaries.Add(langRsrc);
        }
    }
}
