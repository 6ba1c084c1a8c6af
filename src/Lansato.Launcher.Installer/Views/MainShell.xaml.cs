/*
 * Main window code-behind that listens on the message bus for info-part changes and, on the
 * dispatcher, either collapses the window to its info content when Show is true or restores its
 * size otherwise.
 */
using System;
using System.Reactive.Linq;
using Lansato.Launcher.Installer.Controls;
using Lansato.Launcher.Installer.Events;
using ReactiveUI;

namespace Lansato.Launcher.Installer.Views
{
	public partial class MainShell
	{
		public MainShell()
		{
			InitializeComponent();

			MessageBus.Current.Listen<ShowInInfoPartChangedEvent>()
							  .SubscribeOnDispatcher()
							  .ObserveOnDispatcher()
							  .Subscribe((infoPartChanged) =>
							  {
								  if (infoPartChanged.Show)
								  {
									  CollapseWindowToInfoContent();
								  }
								  else
								  {
									  RestoreWindowSize();
								  }
							  });
		}
	}
}
