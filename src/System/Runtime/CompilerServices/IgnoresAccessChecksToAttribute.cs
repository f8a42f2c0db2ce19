/*
 * Declares an assembly-level attribute, repeatable; its constructor keeps no copy of the assembly
 * name.
 */
namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  internal sealed class IgnoresAccessChecksToAttribute : Attribute
  {
    public IgnoresAccessChecksToAttribute(string assemblyName)
    {
    }
  }
}
