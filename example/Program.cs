// Does the loader's part: loads the mod.
using System;
using System.IO;
using UtilityUplift;

var plugin = new UtilityUpliftPlugin { PluginFolderPath = Path.GetDirectoryName(typeof(UtilityUpliftPlugin).Assembly.Location) };
plugin.OnPreInitialized();
plugin.OnInitialized();
Console.WriteLine($"Plugin folder: {UtilityUpliftPlugin.Path}");
Console.WriteLine($"Instance set: {UtilityUpliftPlugin.Instance == plugin}");

