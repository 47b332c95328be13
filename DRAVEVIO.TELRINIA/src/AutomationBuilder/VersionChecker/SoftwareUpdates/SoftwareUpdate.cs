using System;
using System.CodeDom.Compiler;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates 
{
    /// <summary>
    /// Categories of software updates
    /// </summary>
    public enum Category
    {
        /// <summary>
        /// Recommended / Important Update
        /// </summary>
        RecommendedUpdate = 1,
        /// <summary>
        /// New Version Files
        /// </summary>
        NewVersions = 2
    }

    /// <summary>
    /// Software Update Type
    /// </summary>
    public enum SoftwareUpdateType
    {
        /// <summary>
        /// Normal software update
        /// </summary>
        NormalUpdate = 1,
        /// <summary>
        /// OneClickUpdate
        /// </summary>
        OneClickUpdate = 2,
        /// <summary>
        /// Not an OneClick Update
        /// </summary>
        NotAnOneClickUpdate = 3,
    }
   
}
