/*
 * Reads a JSON config appended to the end of the running executable. GetPayload opens the
 * process's own main module file, reads its last 512 bytes and takes the bytes up to the first
 * zero; if that run is empty or does not begin with '{' it returns null. Any exception, such as a
 * file shorter than 512 bytes making the seek fail, is logged as a warning and also gives null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Framework.Interfaces;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.ViewModels;
using Lansato.Launcher.Shared.Extensions;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Utils;
using Lansato.Launcher.UI.Extensions;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using ReactiveUI;
using LauncherRegistrationData = Lansato.Launcher.Shared.Services.Interfaces.LauncherRegistrationData;

namespace Lansato.Launcher.Installer.Services
{
    public sealed class PayloadProvider : IPayloadProvider 
    {
        private readonly NLog.ILogger _logger;
        private const int _dataSize = 512;   // equal to max posible data length 

        public PayloadProvider(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.GetCurrentClassLogger<InstallerConfiguration>();
        }

        public string GetPayload()
        {
            try
            {
                using var filestream = new FileStream(Process.GetCurrentProcess().MainModule.FileName, FileMode.Open, FileAccess.Read);

                filestream.Seek(-_dataSize, SeekOrigin.End);

                var data = new byte[_dataSize];
                // Bytes not filled by the read stay zero and end the scan below.
                filestream.Read(data, 0, _dataSize);
                int zeroIndex = 0;

                // Stops at the first zero byte, so zeroIndex is the config length, e.g. 300 for a
                // 300-byte config padded with zeros.
                for (; zeroIndex < _dataSize && data[zeroIndex] > 0; zeroIndex++) ;

                // Checks the raw first byte, so a leading byte-order mark or whitespace counts as
                // no config.
                if (zeroIndex == 0 || data[0] != '{')
                {
                    _logger.Warn("No json config found at the file end");
                    return null;
                }

                // Keeps the terminating zero byte too, so the returned string ends with a NUL
                // character, unless the config fills the whole block.
                data = data.Take(zeroIndex + 1).ToArray();
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "When reading content at file end");
                return null;
            }
        }
    }
}
