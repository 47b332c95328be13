using System;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  /// <summary>
  /// Component information
  /// </summary>
  public partial class ComponentInfo : IComponentInfo
  {
    #region Private fields
    private string compDesId;
    private string compDesVers;
    private string optionName;
    private string compInstallChkId;
    private string compInstallChkVers;
    private string compName;
    private ComponentType compType;
    private string compDes;
    private Dictionary<string, Tuple<string, string>> collKeyFilesIdPath;
    private ComponentVersionChecker compVersionChecker;
    private Dictionary<string, Tuple<string, string>> keyAndValueType;
    private string destinationProductKey;
    #endregion

    #region Constructor

    /// <summary>
    /// Component information object that contains all the information related to the component xml files
    /// </summary> 
    /// <param name="compDescId"></param>
    /// <param name="compDescVersion"></param>
    /// <param name="compInstallCheckId"></param>
    /// <param name="compInstallCheckVersion"></param>
    /// <param name="colInstallCheckKeyFiles"></param>
    /// <param name="compName"></param>
    /// <param name="compDesc"></param>
    /// <param name="typeOfComp"></param>
    public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId,
      string compInstallCheckVersion, Dictionary<string, Tuple<string, string>> colInstallCheckKeyFiles,
      string compName, string compDesc, ComponentType typeOfComp)
    {
      this.compDesId = compDescId;
      this.compDesVers = compDescVersion;
      this.compInstallChkId = compInstallCheckId;
      this.compInstallChkVers = compInstallCheckVersion;
      this.collKeyFilesIdPath = colInstallCheckKeyFiles;
      this.compName = compName;
      this.compType = typeOfComp;
      this.compDes = compDesc;
      // Must run last, because the checker is built from the fields set above; moving it up would
      // hand the checker nulls.
      SetComponentType(this.compType);
    }

    /// <summary>
    /// Component information object that contains all the information related to the component xml files 
    /// </summary>
    /// <param name="compDescId"></param>
    /// <param name="compDescVersion"></param>
    /// <param name="compInstallCheckId"></param>
    /// <param name="compInstallCheckVersion"></param>
    /// <param name="colInstallCheckKeyFiles"></param>
    /// <param name="compName"></param>
    /// <param name="compDesc"></param>
    /// <param name="typeOfComp"></param>
    /// <param name="keyAndValueType"></param>
    /// <param name="destinationProductKeyForKeyFiles"></param>
    public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId,
      string compInstallCheckVersion, Dictionary<string, Tuple<string, string>> colInstallCheckKeyFiles,
      string compName, string compDesc, ComponentType typeOfComp, Dictionary<string, Tuple<string, string>> keyAndValueType, string destinationProductKeyForKeyFiles)
    {
      this.compDesId = compDescId;
      this.compDesVers = compDescVersion;
      this.compInstallChkId = compInstallCheckId;
      this.compInstallChkVers = compInstallCheckVersion;
      this.collKeyFilesIdPath = colInstallCheckKeyFiles;
      this.compName = compName;
      this.compType = typeOfComp;
      this.compDes = compDesc;
      this.destinationProductKey = destinationProductKeyForKeyFiles;
      // An empty dictionary is dropped and the field stays null, so checkers see null rather than
      // an empty map. A null argument throws here.
      if (keyAndValueType.Count > 0)
      {
        this.keyAndValueType = keyAndValueType;
      }
      SetComponentType(this.compType);
    }
    /// <summary>
    /// component Information of file type component
    /// </summary>
    /// <param name="compDescId"></param>
    /// <param name="compDescVersion"></param>
    /// <param name="collKeyFiles"></param>
    /// <param name="compName"></param>
    /// <param name="compDesc"></param>
    /// <param name="typeOfComp"></param>
    public ComponentInfo(string compDescId, string compDescVersion,
      Dictionary<string, Tuple<string, string>> collKeyFiles,
      string compName, string compDesc, ComponentType typeOfComp)
    {
      this.compDesId = compDescId;
      this.compDesVers = compDescVersion;
      this.collKeyFilesIdPath = collKeyFiles;
      this.compName = compName;
      this.compType = typeOfComp;
      this.compDes = compDesc;
      SetComponentType(this.compType);
    }

    /// <summary>
    /// component Information of file type component
    /// </summary>
    /// <param name="compDescId"></param>
    /// <param name="compDescVersion"></param>
    /// <param name="collKeyFiles"></param>
    /// <param name="compName"></param>
    /// <param name="compDesc"></param>
    /// <param name="typeOfComp"></param>
    /// <param name="keyAndValueType"></param>
    public ComponentInfo(string compDescId, string compDescVersion,
      Dictionary<string, Tuple<string, string>> collKeyFiles,
      string compName, string compDesc, ComponentType typeOfComp, Dictionary<string, Tuple<string, string>> keyAndValueType)
    {
      this.compDesId = compDescId;
      this.compDesVers = compDescVersion;
      this.collKeyFilesIdPath = collKeyFiles;
      this.compName = compName;
      this.compType = typeOfComp;
      this.compDes = compDesc;
      // Same as in the other constructor: an empty map leaves the field null, and a null argument
      // throws.
      if (keyAndValueType.Count > 0)
      {
        this.keyAndValueType = keyAndValueType;
      }
      SetComponentType(this.compType);
    }
    #endregion
    /// <summary>
    /// Set the component type
    /// </summary>
    /// <param name="compType"></param>
    private void SetComponentType(ComponentType compType)
    {
      // Any type with no case leaves compVersionChecker null, and callers that read
      // CompVersChecker must cope with that.
      switch (compType)
      {
        case ComponentType.CodesysPackageComponent:
          // The exact flag is always false here, so package versions are compared as a range or
          // ordering, not as an exact match.
          this.compVersionChecker = new CodesysPackageVersionChecker(this.compInstallChkId,
                              this.compInstallChkVers, false);
          break;
        case ComponentType.SetUpComponent:
          this.compVersionChecker = new SetupComponentVersionChecker(this.compDesId, this.compInstallChkId,
            this.compInstallChkVers, false, this.collKeyFilesIdPath, this.CompVersion, this.CompName, this.keyAndValueType, this.destinationProductKey);
          break;
        case ComponentType.FileListComponent:
          // File list components only get the key files and the description version; they carry no
          // install check id or version.
          this.compVersionChecker = new FileComponentVersionChecker(this.collKeyFilesIdPath, this.CompVersion);
          break;
      }
    }

    /// <summary>
    /// Component identifier
    /// </summary>
    public string CompDescId
    {
      get
      {
        return this.compDesId;
      }
    }
    /// <summary>
    /// Component description version
    /// </summary>
    public string CompVersion
    {
      get
      {
        return this.compDesVers;
      }
    }
    /// <summary>
    /// Component install check Id
    /// </summary>
    public string CompInstallCheckId
    {
      get { return this.compInstallChkId; }
    }
    /// <summary>
    /// Component install check version
    /// </summary>
    public string CompInstallCheckVersion
    {
      get { return this.compInstallChkVers; }
    }
    /// <summary>
    /// Component name
    /// </summary>
    public string CompName
    {
      get { return this.compName; }
    }
    /// <summary>
    /// Component type
    /// </summary>
    public ComponentType CompType
    {
      get
      {
        return this.compType;
      }
    }
    /// <summary>
    /// Component key file collection
    /// </summary>
    public Dictionary<string, Tuple<string, string>> CollKeyFiles
    {
      get { return this.collKeyFilesIdPath; }
    }
    /// <summary>
    /// COmponent description
    /// </summary>
    public string ComponentDescription
    {
      get
      {
        return this.compDes;
      }
    }
    /// <summary>
    /// Component version checker
    /// </summary>
    public ComponentVersionChecker CompVersChecker
    {
      get { return this.compVersionChecker; }
    }
    /// <summary>
    /// component option name value found in iop file
    /// </summary>
    public string CompOptionName
    {
      get
      {
        return this.optionName;
      }
      set
      {
        this.optionName = value;
      }
    }
  }
}
