// Stand-in for Unity's engine: AndroidJavaClass. Off Android there is no Java VM, so the
// constructor throws and the game's own fallbacks run; the Java host app is not rebuilt.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
            throw new Exception(string.Format("No Java VM: cannot bind {0}", className));
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
