/*
 * Contract for choosing the application language from a region or culture name.
 */
namespace Lansato.Launcher.Shared.Localization.Interfaces
{
    public interface ILocalizationService
    {
        void UpdateLanguageByRegion(string region, string cultureName);
    }
}
