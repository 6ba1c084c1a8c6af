namespace Lansato.Launcher.Installer.ViewModels
{
    /// <summary>
    /// A state view model shown when the application is broken (no internet, an unexpected error).
    /// </summary>
    public interface IErrorViewModel : IStateViewModel
    {
    }
}
