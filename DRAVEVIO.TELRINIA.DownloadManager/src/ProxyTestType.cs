/// <summary>
/// Names the proxy test modes Manual, Auto, Login and None.
/// </summary>
public  enum ProxyTestType
 {
     Manual,
     Auto,
     Login,
     None
}
