// Stand-in for the maker's application framework, AbCommons part: see AbstractApplication.cs.
using AbCommons.Interfaces;
using AbCommons.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AbCommons.Models
{
    public enum Purpose
    {
        PRODUCTION
    }

    public class AppFeatures
    {
        public bool LiteRegistration { get; set; }
        public bool Advertisements { get; set; }
        public bool TipScreen { get; set; }
        public bool Expires { get; set; }
    }

    public class AppInformation
    {
        public string Name { get; set; }
        public Purpose Purpose { get; set; }
        public AppFeatures Features { get; } = new AppFeatures();
    }

    /// <summary>
    /// Settings kept as JSON in one file, public fields included.
    /// </summary>
    public class BaseSettings : ISettings
    {
        private readonly string path;

        public string Language { get; set; }

        public BaseSettings(string path)
        {
            this.path = path;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        /// <summary>
        /// The settings stored in the file, on a new T made for that path.
        /// </summary>
        public static T Load<T>(string path) where T : BaseSettings
        {
            T settings = (T)Activator.CreateInstance(typeof(T), path);
            JsonConvert.PopulateObject(File.ReadAllText(path), settings);
            return settings;
        }
    }
}

namespace AbCommons.Interfaces
{
    public interface ISettings
    {
        string Language { get; set; }

        void Save();
    }
}

namespace AbCommons.Factories
{
    public static class AppInformationFactory
    {
        /// <summary>
        /// The app information from the program's application settings.
        /// </summary>
        public static AppInformation Create(SettingsPropertyCollection properties)
        {
            return new AppInformation { Name = (string)properties["ApplicationName"].DefaultValue };
        }
    }
}

namespace AbCommons.Helper
{
    public static class ApplicationPathHelper
    {
        /// <summary>
        /// settings.json in the user's application data folder for this program.
        /// </summary>
        public static string GetApplicationJsonSettingsPath(AppInformation appInformation)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appInformation.Name, "settings.json");
        }
    }

    /// <summary>
    /// Appends each entry, with its time and level, to a text file.
    /// </summary>
    public class Log
    {
        private readonly string path;
        private readonly object writeLock = new object();

        public Log(string path)
        {
            this.path = path;
        }

        public void Error(Exception exception) => Write("ERROR", null, exception);

        public void Error(string message, Exception exception) => Write("ERROR", message, exception);

        public void Info(string message, Exception exception) => Write("INFO", message, exception);

        private void Write(string level, string message, Exception exception)
        {
            lock (writeLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, $"{DateTime.Now:u} {level} {message} {exception}{Environment.NewLine}");
            }
        }
    }

    /// <summary>
    /// The texts of one language: a JSON object of key to text.
    /// </summary>
    public class Language
    {
        private readonly Dictionary<string, string> texts;

        public string LanguageName { get; }

        public Language(string languageName, Dictionary<string, string> texts)
        {
            LanguageName = languageName;
            this.texts = texts;
        }

        /// <summary>
        /// The text for the key; null when this language has none.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }
    }

    /// <summary>
    /// The program's language files, NAME.json in one folder, and the one in use.
    /// </summary>
    public class LanguageManager
    {
        private readonly string folder;

        public Language Current { get; private set; }

        public LanguageManager(string folder)
        {
            this.folder = folder;
        }

        public IEnumerable<string> LanguageNames => Directory.GetFiles(folder, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name);

        /// <summary>
        /// Loads and uses the language; null, with the current one kept, when it has no file.
        /// </summary>
        public Task<Language> SetLanguage(string languageName)
        {
            string file = Path.Combine(folder, languageName + ".json");
            if (!File.Exists(file))
                return Task.FromResult<Language>(null);
            Current = new Language(languageName, JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)));
            return Task.FromResult(Current);
        }
    }
}
