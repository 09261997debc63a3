/*
 * Places localization data can come from: a text asset reference, a resource or a bundle.
 */
namespace Zalronex.Core.Localization
{
    public enum ELocalizationDataSource
    {
        TextAssetReference,
        Resource,
        Bundle
    }
}
