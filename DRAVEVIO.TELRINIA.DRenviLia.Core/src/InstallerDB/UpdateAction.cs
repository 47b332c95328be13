namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Product update action states
    /// </summary>
    public enum UpdateAction
    {
        /// <summary>
        /// Default enum Value
        /// </summary>
        None,

        /// <summary>
        /// Product update Required
        /// </summary>
        UpdateRequired,

        /// <summary>
        /// Product update not appicable
        /// </summary>
        UpdateNotApplicable,

        /// <summary>
        /// Product is up to date
        /// </summary>
        UpToDate
    }
}
