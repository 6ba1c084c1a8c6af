/*
 * Exposes a TCP port number; the installer's implementation is TcpServerConfig.
 */
namespace Lansato.Launcher.Shared.Infrastructure.IPC.Interfaces
{
    public interface ITcpServerConfigProvider
    {
        int TcpPort { get; }
    }
}
