using HarmonyLib;
using KSP.Modules;
using Xunit;

namespace UtilityUplift.Tests
{
    /// <summary>
    /// Loads the mod as the loader does, once per run: Harmony's patches are process-wide.
    /// </summary>
    public class LoadedMod
    {
        public readonly UtilityUpliftPlugin Plugin = new UtilityUpliftPlugin { PluginFolderPath = "/game/plugins/UtilityUplift" };

        public LoadedMod()
        {
            Plugin.OnPreInitialized();
            Plugin.OnInitialized();
        }
    }

    public class PluginTests : IClassFixture<LoadedMod>
    {
        private readonly LoadedMod mod;

        public PluginTests(LoadedMod mod)
        {
            this.mod = mod;
        }

        [Fact]
        public void LoadingStoresTheFolderSetsInstanceAndPatchesAlignToTransform()
        {
            Assert.Equal("/game/plugins/UtilityUplift", UtilityUpliftPlugin.Path);
            Assert.Same(mod.Plugin, UtilityUpliftPlugin.Instance);
            var info = Harmony.GetPatchInfo(typeof(Module_DockingNode).GetMethod(nameof(Module_DockingNode.AlignToTransform)));
            Assert.Contains(info.Prefixes, prefix => prefix.PatchMethod == typeof(Patch).GetMethod(nameof(Patch.Prefix)));
        }
    }
}
