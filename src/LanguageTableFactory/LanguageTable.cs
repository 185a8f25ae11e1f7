using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace IXDEMEX.LanguageTableFactory
{
    /// <summary>
    /// Picks the language table (Language/&lt;name&gt;.xaml) for the UI culture, falling back to
    /// English, and merges it into the application's resources.
    /// </summary>
    public static class LanguageTable
    {
        private const string Fallback = "en";

        public static void Load()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            foreach (string name in new[] { culture.Name, culture.TwoLetterISOLanguageName, Fallback })
            {
                try
                {
                    ResourceDictionary table = new ResourceDictionary
                    {
                        Source = new Uri("pack://application:,,,/Language/" + name + ".xaml")
                    };
                    Application.Current.Resources.MergedDictionaries.Add(table);
                    App.CurrentLanguage = name;
                    return;
                }
                catch (IOException)
                {
                    // No table for this name: try the next one.
                }
            }
        }
    }
}
