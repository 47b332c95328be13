/// <summary>
/// Proxy test kinds; the default value 0 is Manual, while None is 3.
/// </summary>
public enum ProxyTestType
{
    Manual,
    Auto,
    Login,
    None
}
