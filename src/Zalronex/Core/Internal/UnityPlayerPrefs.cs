/*
 * Passes string preferences straight to Unity PlayerPrefs. Initialize and Deinitialize do nothing,
 * and each SetString writes to disk at once through PlayerPrefs.Save.
 */
namespace Zalronex.Core.Internal
{
    using UnityEngine;

    public class UnityPlayerPrefs : IPlayerPrefs
    {
        public void Deinitialize()
        {
            
        }

        public void Initialize()
        {

        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }
}
