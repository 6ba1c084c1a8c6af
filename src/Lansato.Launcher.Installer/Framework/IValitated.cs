/*
 * Contract for objects that keep a map from a property name to a function returning that
 * property's validation message.
 */
using System;
using System.Collections.Generic;

namespace Lansato.Launcher.Installer.Framework {

	public interface IValitated
	{
		Dictionary<string, Func<string>> Validators { get; set; }
	}
}
