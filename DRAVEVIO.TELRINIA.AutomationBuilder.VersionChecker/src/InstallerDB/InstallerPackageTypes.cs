/*
 * Declares the XmlSerializer-mapped classes for parts of an installer package description
 * document, all bound to one XML namespace. Each class only wraps private fields in properties, so
 * deserialization fills the fields straight from matching elements and serialization writes them
 * back; none of the classes holds logic.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://installer.example/schemas/InstallerPackageDescription")]
    [XmlRoot(Namespace = "http://installer.example/schemas/InstallerPackageDescription", IsNullable = false)]
    public class Included_UpdateOption
    {
        private string[] idField;

        /// <summary>
        /// XmlElement on an array maps each repeated ID child directly into the array with no
        /// wrapper element, so two ID elements holding a and b yield { "a", "b" }. When no ID
        /// element is present the array stays null, so readers must check for null before
        /// iterating.
        /// </summary>
        [XmlElement("ID")]
        public string[] ID
        {
            get { return idField; }
            set { idField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://installer.example/schemas/InstallerPackageDescription")]
    [XmlRoot(Namespace = "http://installer.example/schemas/InstallerPackageDescription", IsNullable = false)]
    public class Description
    {
        private string textField;
        private string linkField;

        /// <summary>
        /// With no XmlElement attribute, Text and Link map to child elements named after the
        /// properties, and a missing child leaves the property null.
        /// </summary>
        public string Text
        {
            get { return textField; }
            set { textField = value; }
        }

        public string Link
        {
            get { return linkField; }
            set { linkField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://installer.example/schemas/InstallerPackageDescription")]
    [XmlRoot(Namespace = "http://installer.example/schemas/InstallerPackageDescription", IsNullable = false)]
    public class SupportedVersions
    {
        private string[] versionField;

        [XmlElement("Version")]
        public string[] Version
        {
            get { return versionField; }
            set { versionField = value; }
        }
    }

    /// <summary>
    /// Same layout as SupportedVersions but a separate anonymous type, so it matches its own
    /// element. An empty list also deserializes to a null array rather than an empty one.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://installer.example/schemas/InstallerPackageDescription")]
    [XmlRoot(Namespace = "http://installer.example/schemas/InstallerPackageDescription", IsNullable = false)]
    public class OneClickSupportedVersions
    {
        private string[] versionField;

        [XmlElement("Version")]
        public string[] Version
        {
            get { return versionField; }
            set { versionField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://installer.example/schemas/InstallerPackageDescription")]
    [XmlRoot(Namespace = "http://installer.example/schemas/InstallerPackageDescription", IsNullable = false)]
    public class UpdateComponents
    {
        private Component[] updateComponentsField;

        /// <summary>
        /// Maps the repeated Component elements onto the Components property, keeping their
        /// document order in the array.
        /// </summary>
        [XmlElement("Component")]
        public Component[] Components
        {
            get { return updateComponentsField; }
            set { updateComponentsField = value; }
        }
    }
}
