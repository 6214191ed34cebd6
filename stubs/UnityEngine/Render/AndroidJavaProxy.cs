// Stand-in for the engine's AndroidJavaProxy: there is no Java here, so nothing ever calls it.
namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
