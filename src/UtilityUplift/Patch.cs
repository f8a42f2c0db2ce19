using BepInEx;
using HarmonyLib;
using KSP.Modules;
using KSP.Sim;
using KSP.Sim.impl;
using System;
using System.Reflection;
using UnityEngine;

namespace UtilityUplift
{
    /// <summary>
    /// Harmony discovers this class through PatchAll, which scans the assembly for classes carrying
    /// this attribute.
    /// </summary>
    [HarmonyPatch]
    public static class Patch
    {

        /// <summary>
        /// The method name Prefix makes Harmony run this before the game's AlignToTransform, which
        /// still runs afterwards because this returns void.
        /// </summary>
        [HarmonyPatch(typeof(Module_DockingNode), nameof(Module_DockingNode.AlignToTransform))]
        public static void Prefix(Module_DockingNode __instance, Transform otherDockingTransform, float forwardOffsetScalar)
        {
            //This is a trick to grab protected fields and methods in an unpublicised library and run them ourselves!
            MethodInfo dynMethod = typeof(Module_DockingNode).GetMethod("GetDockingTransform",
                              BindingFlags.NonPublic | BindingFlags.Instance);

            //Define Variables
            // Invoke throws if GetDockingTransform is not found, since dynMethod would then be
            // null.
            Transform transform = (UnityEngine.Transform)dynMethod.Invoke(__instance, null); //Transform that is to be aligned by the docker to it's awaiting target along shortest possible route
            Vector3 forward = otherDockingTransform.forward;
            // The gap between the two ports, pushed forward along the target's facing by
            // forwardOffsetScalar.
            Vector3 positionOffset = otherDockingTransform.position + (forward * forwardOffsetScalar) - transform.position;
            Quaternion rotationBetweenTransforms = Quaternion.FromToRotation(transform.forward, -otherDockingTransform.forward); // Target orientation's quaternion
            // Flattening the target's facing to a heading about world up gives a yaw that can be
            // rounded.
            Quaternion lookRotation = Quaternion.LookRotation(-otherDockingTransform.forward, Vector3.up); //This will tell us which Cardinal the otherDockerTransform is facing!
            // Snaps the heading to the nearest 45 degrees, so a heading of 100 gives 100 / 45 =
            // 2.22, which rounds to 2 and becomes 90.
            float currentAngle = Mathf.Round(lookRotation.eulerAngles.y / 45.0f) * 45.0f;
            Quaternion deltaRotation = Quaternion.Euler(0.0f, currentAngle, 0.0f);
            // The target port turns by currentAngle once, however many parts are moved below.
            otherDockingTransform.Rotate(0f, 0f, currentAngle, Space.Self);
            // Where the port stood before its own part moves it, for every part alike.
            Vector3 dockingPosition = transform.position;
            foreach (var component in __instance.partOwner.Parts)
            {
               
                // Only parts simulated as physics objects are moved, and null entries are skipped.
                if (component != null && component.Model.PhysicsMode == PartPhysicsModes.Physics)
                {
                    deltaRotation.Normalize();
                    System.Console.Write("Angle is: " + currentAngle.ToString());
                    System.Console.Write(deltaRotation);
                    //Rotate and position the part
                    Transform viewTransform = component.transform;
                    // Part offset from the docking transform, reused below to rotate about that
                    // transform.
                    Vector3 partOffset = viewTransform.position - dockingPosition;
                    Quaternion newRotation = rotationBetweenTransforms * viewTransform.rotation; //Pitch and Yaw toward Target
                    Vector3 newPosition = viewTransform.position + (rotationBetweenTransforms * partOffset) + positionOffset;

                    //A part's position is governed by its view transform's position - which may have child parts whose view transforms are offset from the part behaviour's positions - this code is there to handly objects with multiple parts that are assembled within the game!
                    PartBehavior[] partBehaviorChildren = component.transform.GetComponentsInChildren<PartBehavior>();
                    Vector3[] arrangedChildPositions = null;
                    Quaternion[] arrangedChildRotations = null;
                    // Local poses are saved only when children exist besides the part itself,
                    // because GetComponentsInChildren includes the part's own behaviour.
                    if (partBehaviorChildren.Length > 1)
                    {
                        arrangedChildPositions = new Vector3[partBehaviorChildren.Length];
                        arrangedChildRotations = new Quaternion[partBehaviorChildren.Length];
                        for (int index = 0; index < partBehaviorChildren.Length; ++index)
                        {
                            arrangedChildPositions[index] = partBehaviorChildren[index].transform.localPosition;
                            arrangedChildRotations[index] = partBehaviorChildren[index].transform.localRotation;
                        }
                    }

                    // Moving the parent carries its children with it, so their saved local poses
                    // are written back afterwards.
                    viewTransform.SetPositionAndRotation(newPosition, newRotation);
                    viewTransform.position -= partOffset;
                    for (int index = 0; index < partBehaviorChildren.Length; ++index)
                    {
                        // The part itself is skipped here because it was placed above, and its
                        // slot holds no saved pose when the arrays stay null.
                        if (partBehaviorChildren[index] != component)
                        {
                            partBehaviorChildren[index].transform.localPosition = arrangedChildPositions[index];
                            partBehaviorChildren[index].transform.localRotation = arrangedChildRotations[index];
                            partBehaviorChildren[index].ViewObject.Rigidbody.RefreshDriver();
                        }
                    }

                    // Pushes the new view transform into the rigidbody driver so physics picks up
                    // the moved pose.
                    component.ViewObject.Rigidbody.RefreshDriver();
                }
            }

        }

    }
}
