using System;

namespace Lansato.Launcher.UI.Behaviors
{
    /// <summary>
    /// An event's sender and arguments, handed to a command.
    /// </summary>
    public class SenderEventArgsCommandParameter
    {
        public SenderEventArgsCommandParameter(object sender, EventArgs args)
        {
            Sender = sender;
            Args = args;
        }

        public object Sender { get; }
        public EventArgs Args { get; }
    }
}
