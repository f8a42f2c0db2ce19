/*
 * Registers a SpaceWarp plugin that stores its folder path during pre-initialisation, then on
 * initialisation applies every Harmony patch in this assembly, logs a message and publishes itself
 * as the shared instance.
 */
using System.IO;
using HarmonyLib;
using SpaceWarp;
using SpaceWarp.API.Mods;
using BepInEx;
using UnityEngine;
using KSP.Modules;
using KSP.Sim;
using KSP.Sim.impl;

namespace UtilityUplift
{
    [BepInPlugin(ModGuid, ModName, ModVer)]
    [BepInDependency("com.github.x606.spacewarp", "1.1.1")]
    public class UtilityUpliftPlugin : BaseSpaceWarpPlugin
    {
        public const string ModGuid = MyPluginInfo.PLUGIN_GUID;
        public const string ModName = MyPluginInfo.PLUGIN_NAME;
        public const string ModVer = MyPluginInfo.PLUGIN_VERSION;
        public static UtilityUpliftPlugin Instance { get; set; }

        public static string Path { get; private set; }

        public void ApplyHarmonyPatches()
        {
            var harmony = new Harmony("com.utils.utilityupliftdocksnap");
            // PatchAll finds each class marked with HarmonyPatch in this assembly, including the
            // docking alignment prefix, and applies it under the identifier above.
            harmony.PatchAll();
        }

        public override void OnPreInitialized()
        {
            base.OnPreInitialized();
            Path = this.PluginFolderPath;
        }

        /// <summary>
        /// Applies the Harmony patches once the game is initialised.
        /// </summary>
        public override void OnInitialized()
        {
            base.OnInitialized();
            new UtilityUpliftPlugin().ApplyHarmonyPatches();
            UnityEngine.Debug.Log("UtilityUplift Initialized");
            // Instance stays null until patching and logging have finished.
            Instance = this;
        }
    }
}
