/*
 * Supplies the TCP port for the IPC server, either passed in directly or read once from
 * InstallerConfiguration. Any int is accepted as given.
 */
using Lansato.Launcher.Shared.Infrastructure.IPC.Interfaces;

namespace Lansato.Launcher.Installer.Infrastructure
{
    public class TcpServerConfig : ITcpServerConfigProvider
    {
        public int TcpPort { get; }

        public TcpServerConfig(int port)
        {
            TcpPort = port;
        }

        public TcpServerConfig(Services.InstallerConfiguration installerConfiguration)
        {
            TcpPort = installerConfiguration.TcpPort;
        }
    }
}
