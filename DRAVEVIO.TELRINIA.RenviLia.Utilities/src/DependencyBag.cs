using DRAVEVIO.TELRINIA.GAC.Utilities.Interfaces;
using System.Reflection;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
  internal class DependencyBag
  {
    private readonly bool _allowExternalDependencyInjection;

    /// <summary>
    /// The flag is fixed at construction; later changes to UnitTestSession have no effect on this
    /// bag.
    /// </summary>
    internal DependencyBag(bool unitTestSession)
    {
      _allowExternalDependencyInjection = unitTestSession;
    }

    internal void ReplaceInstance(string name, object newImplementation)
    {
      if (_allowExternalDependencyInjection) // Ignore Properties when not in testing mode (optional Information)
      {
        PropertyInfo pi = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Looks up a public or non-public instance property by name, so internal properties such as
        // ABInstallationsRegistryEntryProvider are found as well.
        if (pi != null && pi.CanWrite) // Will fail silently when: Unit Test with wrong 'name'.
        {
          pi.SetValue(this, newImplementation);
        }
      }
    }

    internal IABInstallationsRegistryEntry ABInstallationsRegistryEntryProvider { get; private set; }
  }
}
