/*
 * Declares a module-level attribute, at most one per module, holding a read-only integer version
 * set by its constructor.
 */
using System;

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  internal sealed class RefSafetyRulesAttribute : Attribute
  {
    public int Version { get; }

    public RefSafetyRulesAttribute(int version) => Version = version;
  }
}
