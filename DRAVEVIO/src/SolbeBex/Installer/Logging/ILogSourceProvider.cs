namespace DRAVEVIO.SolbeBex.Installer.Logging
{
    /// <summary>
    /// Marks the class of an implementation that provides its log sources (static Summary and
    /// Detailed <see cref="LogSource"/> properties).
    /// </summary>
    public interface ILogSourceProvider
    {
    }
}
