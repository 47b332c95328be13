/*
 * Holds one product's name, version and description together with its list of component info
 * objects. All of them are set once by the constructor and are only readable from outside, through
 * private setters.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  /// <summary>
  /// standalone  fabric product properties object
  /// </summary>
  public class AutomationBuilderProduct
  {
    public string Name { get; private set; }
    public string Version { get; private set; }
    public string Description { get; private set; }

    public AutomationBuilderProduct(string productName, string version,
        string description, IList<IComponentInfo> lstCompInfo)
    {
      Name = productName;
      Version = version;
      Description = description;
      // The caller's list reference is stored as passed, so later changes to that list show
      // through LstABComponents.
      LstABComponents = lstCompInfo;

    }
    /// <summary>
    /// component  infor
    /// </summary>

    public IList<IComponentInfo> LstABComponents { get; private set; }


  }
}
