/*
 * Holds one product's name, version, description and its component info list. The constructor sets
 * them all once and stores the list as passed, and the private setters leave them read-only to
 * other code.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
	public class AutomationBuilderProduct
	{
		public string Name { get; private set; }

		public string Version { get; private set; }
		public string Description { get; private set; }

		public AutomationBuilderProduct(string productName, string version, string description, IList<IComponentInfo> lstCompInfo)
		{
			Name = productName;
			Version = version;
			Description = description;
			LstABComponents = lstCompInfo;
		}

		public IList<IComponentInfo> LstABComponents { get; private set; }
	}
}
