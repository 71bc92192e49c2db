/*
 * Gives each derived type one shared instance of T, created with T's parameterless constructor the
 * first time Instance is read and reused after that.
 */
namespace SEOChecker.Core
{
    public abstract class SingleTon<T> where T : new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if(_instance == null)
                    _instance = new T();
                return _instance;
            }
        }
    }
}
