/*
 * String key-value storage contract with separate Initialize and Deinitialize calls.
 */
namespace Zalronex.Core
{
    public interface IPlayerPrefs
    {
        void Initialize();
        void Deinitialize();

        void SetString( string key, string value );
        string GetString( string key );
    }
}
