/*
 * Contract returning a payload string synchronously through one method.
 */
namespace Lansato.Launcher.Installer.Services
{
    public interface IPayloadProvider
    {
        string GetPayload();
    }
}
