/*
 * Three string settings kept under fixed keys in UnityEngine.PlayerPrefs with no caching, so every
 * get and set reaches the engine's store.
 */
namespace PreviewLabs {
    /// <summary>
    /// The player's quiz choices, saved through UnityEngine.PlayerPrefs; "" when unset.
    /// </summary>
    public static class PlayerPrefs {
        public static string SubjectPreference
        {
            // An unset key reads as "", the same as a stored empty string.
            get { return UnityEngine.PlayerPrefs.GetString("SubjectPreference", ""); }
            set { UnityEngine.PlayerPrefs.SetString("SubjectPreference", value); }
        }

        public static string TopicPreference
        {
            get { return UnityEngine.PlayerPrefs.GetString("TopicPreference", ""); }
            set { UnityEngine.PlayerPrefs.SetString("TopicPreference", value); }
        }

        public static string TogglePreference
        {
            get { return UnityEngine.PlayerPrefs.GetString("TogglePreference", ""); }
            set { UnityEngine.PlayerPrefs.SetString("TogglePreference", value); }
        }
    }
}
