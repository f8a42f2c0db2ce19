// Stand-in for the mod loader (BepInEx and SpaceWarp), which the game hosts and which can't be had
// here: the attributes the plugin carries and the base class whose hooks the loader calls.
using System;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    public class BepInDependency : Attribute
    {
        public BepInDependency(string guid, string minimumVersion)
        {
        }
    }
}

namespace SpaceWarp.API.Mods
{
    public abstract class BaseSpaceWarpPlugin
    {
        /// <summary>
        /// The folder holding the plugin's assembly; the loader sets it before the hooks run.
        /// </summary>
        public string PluginFolderPath { get; set; }

        public virtual void OnPreInitialized()
        {
        }

        public virtual void OnInitialized()
        {
        }
    }
}
