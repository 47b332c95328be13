/*
 * Describes one component: its descriptor id and version, install-check id and version, key files,
 * name, description and type. Each of the four constructors copies its arguments into fields and
 * then calls SetComponentType. That call builds the ComponentVersionChecker matching the type from
 * those fields, so it must run after all fields are set. The constructors without install-check
 * arguments leave the install-check id and version null. Apart from CompOptionName, every value is
 * fixed after construction.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	public class ComponentInfo : IComponentInfo
	{
		private string compDesId;

		private string compDesVers;

		private string optionName;

		private string compInstallChkId;

		private string compInstallChkVers;

		private string compName;

		private ComponentType compType;

		private string compDes;

		/// <summary>
		/// FileComponentVersionChecker reads each key as the expected MD5 hash of a file and Item1
		/// as that file's path.
		/// </summary>
		private Dictionary<string, Tuple<string, string>> collKeyFilesIdPath;

		private ComponentVersionChecker compVersionChecker;

		/// <summary>
		/// Stays null unless a constructor receives a non-empty dictionary. Passing null to those
		/// constructors throws on the Count check.
		/// </summary>
		private Dictionary<string, Tuple<string, string>> keyAndValueType;

		private string destinationProductKey;

		public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, Dictionary<string, Tuple<string, string>> colInstallCheckKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
		{
			compDesId = compDescId;
			compDesVers = compDescVersion;
			compInstallChkId = compInstallCheckId;
			compInstallChkVers = compInstallCheckVersion;
			collKeyFilesIdPath = colInstallCheckKeyFiles;
			this.compName = compName;
			compType = typeOfComp;
			compDes = compDesc;
			SetComponentType(compType);
		}

		public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, Dictionary<string, Tuple<string, string>> colInstallCheckKeyFiles, string compName, string compDesc, ComponentType typeOfComp, Dictionary<string, Tuple<string, string>> keyAndValueType, string destinationProductKeyForKeyFiles)
		{
			compDesId = compDescId;
			compDesVers = compDescVersion;
			compInstallChkId = compInstallCheckId;
			compInstallChkVers = compInstallCheckVersion;
			collKeyFilesIdPath = colInstallCheckKeyFiles;
			this.compName = compName;
			compType = typeOfComp;
			compDes = compDesc;
			// This must be assigned before SetComponentType, because the setup checker receives
			// its value at creation.
			destinationProductKey = destinationProductKeyForKeyFiles;
			if (keyAndValueType.Count > 0)
			{
				this.keyAndValueType = keyAndValueType;
			}
			SetComponentType(compType);
		}

		public ComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
		{
			compDesId = compDescId;
			compDesVers = compDescVersion;
			collKeyFilesIdPath = collKeyFiles;
			this.compName = compName;
			compType = typeOfComp;
			compDes = compDesc;
			SetComponentType(compType);
		}

		public ComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp, Dictionary<string, Tuple<string, string>> keyAndValueType)
		{
			compDesId = compDescId;
			compDesVers = compDescVersion;
			collKeyFilesIdPath = collKeyFiles;
			this.compName = compName;
			compType = typeOfComp;
			compDes = compDesc;
			if (keyAndValueType.Count > 0)
			{
				this.keyAndValueType = keyAndValueType;
			}
			SetComponentType(compType);
		}

		/// <summary>
		/// Every checker built here gets exact set to false, so each one reports newer and older
		/// versions instead of plain NotInstalled. Any other ComponentType leaves
		/// compVersionChecker null.
		/// </summary>
		private void SetComponentType(ComponentType compType)
		{
			switch (compType)
			{
			case ComponentType.CodesysPackageComponent:
				compVersionChecker = new CodesysPackageVersionChecker(compInstallChkId, compInstallChkVers, exact: false);
				break;
			case ComponentType.SetUpComponent:
				// Receives both the descriptor version (CompVersion) and the install-check
				// version, along with the key files and key/value types.
				compVersionChecker = new SetupComponentVersionChecker(compDesId, compInstallChkId, compInstallChkVers, exact: false, collKeyFilesIdPath, CompVersion, CompName, keyAndValueType, destinationProductKey);
				break;
			case ComponentType.FileListComponent:
				// File-list components are checked against the descriptor version, not an
				// install-check version.
				compVersionChecker = new FileComponentVersionChecker(collKeyFilesIdPath, CompVersion);
				break;
			}
		}

		public string CompDescId => compDesId;

		public string CompVersion => compDesVers;

		public string CompInstallCheckId => compInstallChkId;

		public string CompInstallCheckVersion => compInstallChkVers;

		public string CompName => compName;

		public ComponentType CompType => compType;

		public Dictionary<string, Tuple<string, string>> CollKeyFiles => collKeyFilesIdPath;

		public string ComponentDescription => compDes;

		public ComponentVersionChecker CompVersChecker => compVersionChecker;

		/// <summary>
		/// This is the only member settable after construction, so callers can attach an option
		/// name later.
		/// </summary>
		public string CompOptionName
		{
			get
			{
				return optionName;
			}
			set
			{
				optionName = value;
			}
		}
	}
}
