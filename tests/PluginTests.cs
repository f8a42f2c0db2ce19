/*
 * Checks the mod through its loaded plugin. A shared fixture runs the loader's two hooks, and one
 * test then checks the stored folder, the static instance and that Harmony lists Patch.Prefix as a
 * prefix of AlignToTransform. The other test builds a small vessel, docks it and checks the poses
 * afterwards. AlignToTransform's own body changes no pose, so every moved pose asserted here has
 * to come from the prefix.
 */
using System;
using HarmonyLib;
using KSP.Modules;
using KSP.Sim;
using KSP.Sim.impl;
using UnityEngine;
using Xunit;
using N = System.Numerics;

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
            // OnPreInitialized runs before OnInitialized, the order the loader uses.
            Plugin.OnInitialized();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one LoadedMod and hand it to every test of this class.
    /// </summary>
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
            // Matching PatchMethod against Patch.Prefix's MethodInfo checks for this exact method,
            // not just any prefix.
            Assert.Contains(info.Prefixes, prefix => prefix.PatchMethod == typeof(Patch).GetMethod(nameof(Patch.Prefix)));
        }

        [Fact]
        public void DockingMovesThePhysicsPartsOntoTheTargetPortAndRollsItOnce()
        {
            var root = Part(PartPhysicsModes.Physics, new Transform());
            var child = Part(PartPhysicsModes.Physics, new Transform { parent = root.transform, localPosition = Vector3.up });
            var node = new Module_DockingNode { transform = new Transform { parent = root.transform, localPosition = Vector3.forward } };
            // The loose part hangs from a frame turned a quarter, at (0, 0, -2) in the world.
            var frame = new Transform { localRotation = Quaternion.Euler(0f, 90f, 0f) };
            var loose = Part(PartPhysicsModes.Physics, new Transform { parent = frame, position = new Vector3(0f, 0f, -2f) });
            var unmoved = Part(PartPhysicsModes.None, new Transform { localPosition = new Vector3(5f, 0f, 0f) });
            node.partOwner = new PartOwner();
            // The null entry and the part whose mode is None check that both are passed over; the
            // unmoved part must stay at (5, 0, 0).
            node.partOwner.Parts.AddRange(new[] { root, loose, null, unmoved });
            // Facing heading 280, the target docks heading 100, which snaps to 90.
            var targetRotation = Quaternion.Euler(0f, 280f, 0f);
            var target = new Transform { localPosition = new Vector3(10f, 0f, 10f), localRotation = targetRotation };
            // The target's forward for heading 280 is about (-0.985, 0, 0.174).
            var forward = new Vector3(MathF.Sin(280f * MathF.PI / 180f), 0f, MathF.Cos(280f * MathF.PI / 180f));

            node.AlignToTransform(target, 0.5f);

            // The port sits 0.5 along that forward, near (9.51, 0, 10.09), and faces back into the
            // target.
            Near(target.position + forward * 0.5f, node.transform.position);
            Near(-forward, node.transform.forward);
            // The loose part starts 3 behind the port (z -2 against z 1); once the port faces
            // -forward, 3 behind it is 0.5 + 3 = 3.5 along forward from the target.
            Near(target.position + forward * 3.5f, loose.transform.position);
            Near(root.transform.position + root.transform.rotation * Vector3.up, child.transform.position);
            // The child keeps its local offset, so it moves only by following the root.
            Near(Vector3.up, child.transform.localPosition);
            Near(new Vector3(5f, 0f, 0f), unmoved.transform.position);
            Same(targetRotation * Quaternion.Euler(0f, 0f, 90f), target.rotation);
            foreach (var moved in new[] { root, child, loose })
            {
                // Each moved part's driver must match its transform, so the driver was refreshed
                // after the move.
                Near(moved.transform.position, moved.ViewObject.Rigidbody.position);
                Same(moved.transform.rotation, moved.ViewObject.Rigidbody.rotation);
            }
        }

        private static PartBehavior Part(PartPhysicsModes mode, Transform transform)
        {
            var part = new PartBehavior { transform = transform };
            part.Model.PhysicsMode = mode;
            return part;
        }

        private static void Near(N.Vector3 expected, N.Vector3 actual) =>
            Assert.True(N.Vector3.Distance(expected, actual) < 1e-4f, $"expected {expected}, got {actual}");

        /// <summary>
        /// The absolute dot ignores sign, since q and -q are the same rotation.
        /// </summary>
        private static void Same(N.Quaternion expected, N.Quaternion actual) =>
            Assert.Equal(1f, Math.Abs(N.Quaternion.Dot(expected, actual)), 4);
    }
}
