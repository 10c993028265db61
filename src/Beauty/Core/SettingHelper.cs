/*
 * Keeps string-keyed values in the app's local settings container, which outlasts each run of the
 * app.
 */
using Windows.Storage;

namespace Dratevia.Beauty.Beauty.Core
{
    /// <summary>
    /// Reads and writes the app's local settings.
    /// </summary>
    public static class SettingHelper
    {
        public static void Save(string key, object value)
        {
            ApplicationData.Current.LocalSettings.Values[key] = value;
        }

        public static T Get<T>(string key, T defaultValue)
        {
            object value;
            // A missing key gives defaultValue, while a stored value of another type makes the
            // cast throw.
            return ApplicationData.Current.LocalSettings.Values.TryGetValue(key, out value) ? (T)value : defaultValue;
        }
    }
}
