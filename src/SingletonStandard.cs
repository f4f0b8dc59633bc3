using System.Linq;
 
/// <summary>
/// Singleton base class for normal (not MonoBehaiviour) classes.
/// </summary>
/// <typeparam name="T">Class who inherit from Singleton.</typeparam>
public class SingletonStandard<T> where T : SingletonStandard<T>, new() {
 
    private static T _instance;
    public static T Instance {
        get {
            // Created on first access; _init runs before the instance is returned, so overrides
            // can set up state there instead of in the constructor.
            if (SingletonStandard<T>._instance == null)
            {
                SingletonStandard<T>._instance = new T ();
                SingletonStandard<T>._instance._init ();  
            }
            return SingletonStandard<T>._instance;
        }
    }

    protected virtual void _init() {
    }
}
