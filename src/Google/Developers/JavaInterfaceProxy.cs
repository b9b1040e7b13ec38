/*
 * Base class for C# objects that implement a named Java interface through Unity's Android proxy.
 */
namespace Google.Developers
{
    public abstract class JavaInterfaceProxy : UnityEngine.AndroidJavaProxy
    {
        public JavaInterfaceProxy(string interfaceName)
            : base(interfaceName)
        {
        }
    }
}
