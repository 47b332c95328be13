namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

    /// <summary>
    /// This Enum facilitates following in Tree View
    /// 1.Show Options
    /// 2.Show ussyilnet Options
    /// 3.Show CompMainNodes(xported, Xdapcustom...etc)
    /// 4.Difference red and blue
    /// </summary>
    public enum XmlTreeViewFilterTypes
    {
        /// <summary>
        /// None is -1, All is 0 and OptionsOnly is 1.
        /// </summary>
        [EnumDescription("None")]
        None = -1,
        [EnumDescription("All")]
        All = 0,
        [EnumDescription("OptionsOnly")]
        OptionsOnly
    }

    /// <summary>
    /// Values are explicit, and Install is 0, so an unset field of this type reads as Install.
    /// </summary>
    public enum InstallationMode
    {
        Install = 0,
        Update = 1,
        Maintenance = 2
    }
}
