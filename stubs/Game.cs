// Stand-in for the game's parts and docking module, which can't be had here: only what the mod
// and the example reach. The game's own docking alignment is not redone.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using KSP.Sim;
using KSP.Sim.impl;
using UnityEngine;

namespace KSP.Sim
{
    public enum PartPhysicsModes
    {
        None,
        Physics
    }
}

namespace KSP.Sim.impl
{
    public class PartBehavior : Component
    {
        public readonly PartModel Model = new PartModel();
        public readonly PartView ViewObject = new PartView();

        public PartBehavior()
        {
            ViewObject.Rigidbody.part = this;
        }
    }

    public class PartModel
    {
        public PartPhysicsModes PhysicsMode;
    }

    public class PartView
    {
        public readonly PartRigidbody Rigidbody = new PartRigidbody();
    }

    /// <summary>
    /// The driver that physics reads the part's pose from: the pose at the last refresh.
    /// </summary>
    public class PartRigidbody
    {
        internal Component part;
        public Vector3 position;
        public Quaternion rotation;

        public void RefreshDriver()
        {
            position = part.transform.position;
            rotation = part.transform.rotation;
        }
    }

    public class PartOwner
    {
        public readonly List<PartBehavior> Parts = new List<PartBehavior>();
    }
}

namespace KSP.Modules
{
    public class Module_DockingNode : Component
    {
        public PartOwner partOwner;

        protected Transform GetDockingTransform()
        {
            return transform;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AlignToTransform(Transform otherDockingTransform, float forwardOffsetScalar)
        {
            // The game's own alignment would run here; the stand-in leaves the poses as they are.
        }
    }
}
