/*
 * Describes a V3 gateway install in a directory: it builds the paths of its two executables and a
 * display name, and gives value equality over the directory and both versions. Equals and
 * GetHashCode both go through one content string, so equal objects hash alike. WinService is a
 * plain record of a service's name, path and display name.
 */
using System;
using System.Text;
using System.IO;
using DRAVEVIO.TELRINIA.RenviLia.Utilities.View;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities.Models
{
    public class GatewayPlcV3
    {
        public const string GATEWAYSERVICE_EXE_FILENAME = "GatewayService.exe";
        public const string SERVICECONTROL_EXE_FILENAME = "ServiceControl.exe";

        public const string NAME_FORMAT = "V3 gateway {0}";

        public GatewayPlcV3(string directory)
        {
            this.Directory = directory;
        }

        public string Directory { get; private set; }

        public Version GatewayServiceVersion { get; set; }

        public Version ServiceControlVersion { get; set; }


        public string GatewayServiceExePath
        {
            get
            {
                // Path.Combine throws if Directory is null, so a null directory fails here and in
                // the equality members.
                return Path.Combine(this.Directory, GATEWAYSERVICE_EXE_FILENAME);
            }
        }
        public string ServiceControlExePath
        {
            get
            {
                return Path.Combine(this.Directory, SERVICECONTROL_EXE_FILENAME);
            }
        }
        public string Name
        {
            get
            {
                // A null GatewayServiceVersion formats as an empty string, giving "V3 gateway "
                // with a trailing space.
                return string.Format(NAME_FORMAT, this.GatewayServiceVersion?.ToString());
            }
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal when their directories match after trimming and lowercasing
            // and both versions have the same text.
            if (obj is GatewayPlcV3)
            {
                var thisSum = GetContentString(this);
                var thatSum = GetContentString((obj as GatewayPlcV3));
                return thisSum.Equals(thatSum);
            }

            return false;
        }

        /// <summary>
        /// The versions have public setters, so changing one after adding the object to a hashed
        /// collection changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            var textForSum = GetContentString(this);
            return textForSum.GetHashCode();
        }

        private string GetContentString(GatewayPlcV3 gatewayPlcV3)
        {
            StringBuilder content = new StringBuilder();
            // For example, " C:\Gw " and "c:\gw" both become "c:\gw".
            content.AppendLine(gatewayPlcV3.Directory.Trim().ToLower());
            // A null version adds only a line break, so an unset version never matches a set one.
            content.AppendLine(gatewayPlcV3.GatewayServiceVersion?.ToString());
            content.AppendLine(gatewayPlcV3.ServiceControlVersion?.ToString());

            return content.ToString();
        }

    }
    public class WinService
    {

        public WinService(string name, string path)
        {
            this.Name = name;
            this.Path = path;
        }

        public string DisplayName { get; set; }

        public string Name { get; private set; }

        public string Path { get; private set; }

    }
}
