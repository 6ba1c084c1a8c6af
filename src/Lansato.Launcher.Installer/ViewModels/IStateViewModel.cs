/*
 * Base contract for state view models, exposing only a read-only title.
 */
namespace Lansato.Launcher.Installer.ViewModels
{
    public interface IStateViewModel
    {
        string Title { get; }
    }
}
