/// <summary>
/// Four proxy test modes; in declaration order Manual is 0 and None is 3.
/// </summary>
public enum ProxyTestType
{
    Manual,
    Auto,
    Login,
    None
}
