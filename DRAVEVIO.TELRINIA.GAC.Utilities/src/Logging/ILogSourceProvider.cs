namespace DRAVEVIO.TELRINIA.GAC.Utilities.Logging
{
    /// <summary>
    /// Marks the class of an assembly that provides its log sources (static <see cref="LogSource"/> fields).
    /// </summary>
    public interface ILogSourceProvider
    {
    }
}
