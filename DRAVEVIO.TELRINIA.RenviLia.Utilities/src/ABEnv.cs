/*
 * Gives static access to the installations registry entry, and forwards ReplaceInstance calls to a
 * lazily created DependencyBag only while UnitTestSession is true.
 */
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.Interfaces;
using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
  internal static class ABEnv
  {
    internal static bool UnitTestSession { get; set; }

    internal static void ReplaceInstance(string name, object newImplementation)
    {
      if (UnitTestSession)
      {
        s_bag.Value.ReplaceInstance(name, newImplementation);
      }
    }

    internal static IABInstallationsRegistryEntry ABInstallationsRegistryEntry
    {
      get { return DRAVEVIO.TELRINIA.GAC.Utilities.ABInstallationsRegistryEntry.GetInstance(); }
    }

    /// <summary>
    /// The bag is created on first access with the flag's value at that moment. ReplaceInstance
    /// only reaches it while the flag is set, so that value is true there.
    /// </summary>
    private static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => { return new DependencyBag(UnitTestSession); });
  }
}
