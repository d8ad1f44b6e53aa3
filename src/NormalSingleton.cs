/*
 * Lazily creates one shared instance for each type argument on the first read of Instance. That
 * instance lives for the whole process, so tests reset the state they use.
 */
global using Singleton = Nova.SampleFrameWork.Common;

namespace Nova.SampleFrameWork.Common
{
    public static class NormalSingleton<T> where T : new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
