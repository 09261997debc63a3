/*
 * Loads translations for one language from CSV TextAssets and answers lookups by key. Awake lists
 * the languages and then loads the default one, and ChageLanguage loads another and raises
 * OnLanguageChaged. A load parses the first asset whose name contains the language. It fills
 * m_Translation with column 0 as keys and, as values, the column whose header equals the language.
 */
namespace Zalronex.Core.Localization
{
    using System.Collections.Generic;
    using UnityEngine;
    using CSV;

    public class LocalizationManager : Singleton<LocalizationManager>
    {

        const string DEBUG_LANGUAGE = "debug";

        [SerializeField]
        string m_DefaultLanguage = "en-US";
        [SerializeField]
        ELocalizationDataSource m_DatSource;
        [SerializeField]
        TextAsset[] m_LocalizationData;

        public string CurrentLanguage
        {
            get;
            private set;
        }

        public List<string> AvailableLanguages
        {
            get;
            private set;
        }

        Dictionary<string, string> m_Translation;

        [System.NonSerialized]
        public Event<string> OnLanguageChaged = new Event<string>();

        protected override void Awake()
        {
            base.Awake();
            LoadAvailableLanguages();
            LoadLanguage(m_DefaultLanguage, true);
        }

        void LoadAvailableLanguages()
        {
            AvailableLanguages = new List<string>();
            for (int i = 0; i < m_LocalizationData.Length; i++)
            {
                var name = m_LocalizationData[i].name;
                // The language is the text after the last dot, so "strings.en-US" yields "en-US".
                // With no dot, LastIndexOf gives -1 and the whole name is used.
                var extLast = name.LastIndexOf(".");
                var language = name.Substring(extLast + 1);
                if (DEBUG_LANGUAGE == language)
                {
                    continue;
                }
                AvailableLanguages.AddUnique(language);
            }
        }

        public void ChageLanguage(string newLanguage)
        {
            LoadLanguage(newLanguage, false);
        }
        
        public string GetLocalizedText(string key)
        {
            string translation = null;
            if(m_Translation == null || !m_Translation.TryGetValue(key, out translation) || string.IsNullOrEmpty(translation))
            {
                // A missing dictionary, a missing key and an empty value all return the key in
                // angle brackets, so "TITLE" comes back as "<TITLE>".
                translation = string.Format("<{0}>", key);
            }
            return translation;
        }

        TextAsset FindLocalizationData(string language)
        {
            for (int i = 0; i < m_LocalizationData.Length; i++)
            {
                // This is a substring match, so "en" picks the first asset whose name contains it,
                // such as one ending in "en-US".
                if (m_LocalizationData[i].name.Contains(language))
                {
                    return m_LocalizationData[i];
                }
            }
            return null;
        }

        void LoadLanguage(string language, bool loadAvailableLanguages)
        {
            // Asking for the current language does nothing and raises no event. CurrentLanguage
            // starts null, so the first load from Awake goes through.
            if (CurrentLanguage == language)
            {
                return;
            }
            // CurrentLanguage is set before the data is found. A language with no asset or no
            // column still becomes current and raises the event, and m_Translation keeps the
            // previous entries.
            CurrentLanguage = language;
            CSVFile file = null;
            if(m_DatSource == ELocalizationDataSource.Resource)
            {
                var localizationData = FindLocalizationData(language);
                if (localizationData != null)
                {
                    file = new CSVFile();
                    file.ReadFromString(localizationData.text);
                }
            }

            if(loadAvailableLanguages && file != null)
            {
                // Header values from column 2 onward are added as language names, alongside those
                // taken from asset names.
                for (int i = 2; i < file.Header.Values.Length; i++)
                {
                    AvailableLanguages.AddUnique(file.Header[i]);
                }
            }
            LoadLanguage(file, language);
            OnLanguageChaged.Invoke(language);
        }

        void LoadLanguage(CSVFile csv, string language)
        {
            if (csv == null)
            {
                return;
            }

            var column = csv.Header.FindValue(language);
            if (column == -1)
            {
                return;
            }

            m_Translation = new Dictionary<string, string>();
            for (int i = 0; i < csv.Entries.Count; i++)
            {
                var key = csv.Entries[i][0]; //first colunm always need to be KEY
                var value = csv.Entries[i][column];
                m_Translation[key] = value;
            }
        }
    }
}
