/*
 * Event wrapping one exception; the constructor throws ArgumentNullException when it is given
 * null.
 */
using System;

namespace Lansato.Launcher.Installer.Events
{
    public class ExceptionEvent
    {
        public Exception Exception { get; }

        public ExceptionEvent(Exception exception)
        {
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }
    }
}
