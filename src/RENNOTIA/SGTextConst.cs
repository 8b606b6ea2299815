using System.Collections.Generic;

namespace RENNOTIA
{
    /// <summary>
    /// The SDK's own texts, in English, Simplified and Traditional Chinese. Language picks the
    /// text; None reads as English.
    /// </summary>
    public static class SGTextConst
    {
        /// <summary>
        /// Each entry is the text in ESGLanguage order: EN, CN, TW.
        /// </summary>
        static Dictionary<int, string[]> mTexts;

        public static ESGLanguage Language = ESGLanguage.EN;

        public static void InitText()
        {
            if (mTexts != null)
            {
                return;
            }

            mTexts = new Dictionary<int, string[]>();
            mTexts.Add(1008, new string[] { "Privacy Policy", "隐私政策", "隱私權政策" });
        }

        /// <summary>
        /// An unknown id gives an empty text.
        /// </summary>
        public static string S(int id)
        {
            InitText();

            string[] texts;
            if (!mTexts.TryGetValue(id, out texts))
            {
                return string.Empty;
            }

            if (Language == ESGLanguage.None)
            {
                return texts[(int)ESGLanguage.EN];
            }
            return texts[(int)Language];
        }
    }
}
