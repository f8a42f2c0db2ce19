// Does the loader's part: loads the mod, then docks a small vessel so that the patch runs.
using System;
using System.IO;
using KSP.Modules;
using KSP.Sim;
using KSP.Sim.impl;
using UnityEngine;
using UtilityUplift;

var plugin = new UtilityUpliftPlugin { PluginFolderPath = Path.GetDirectoryName(typeof(UtilityUpliftPlugin).Assembly.Location) };
plugin.OnPreInitialized();
plugin.OnInitialized();
Console.WriteLine($"Plugin folder: {UtilityUpliftPlugin.Path}");
Console.WriteLine($"Instance set: {UtilityUpliftPlugin.Instance == plugin}");

// The root part has its docking port 1 ahead and a child part 1 above.
var root = new PartBehavior { transform = new Transform() };
root.Model.PhysicsMode = PartPhysicsModes.Physics;
var child = new PartBehavior { transform = new Transform { parent = root.transform, localPosition = Vector3.up } };
var node = new Module_DockingNode { transform = new Transform { parent = root.transform, localPosition = Vector3.forward } };
var unmoved = new PartBehavior { transform = new Transform { localPosition = new Vector3(5f, 0f, 0f) } };
node.partOwner = new PartOwner();
node.partOwner.Parts.AddRange(new[] { root, null, unmoved });

// The target port faces heading 280, so the port docks heading 100, which snaps to 90.
var target = new Transform { localPosition = new Vector3(10f, 0f, 10f), localRotation = Quaternion.Euler(0f, 280f, 0f) };
node.AlignToTransform(target, 0.5f);
Console.WriteLine();

foreach (var (name, part) in new[] { ("Root part", root), ("Child part", child), ("Non-physics part", unmoved) })
    Console.WriteLine($"{name}: at {part.transform.position} turned {part.transform.rotation}, driver at {part.ViewObject.Rigidbody.position}");
Console.WriteLine($"Docking port: at {node.transform.position} facing {node.transform.forward}");
Console.WriteLine($"Target port: at {target.position} facing {target.forward} turned {target.rotation}");
