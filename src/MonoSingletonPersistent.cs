/*
 * This is a generic base that keeps one instance per component type T. Each closed type has its
 * own static fields. A subclass must call _awake from its own Awake. The first caller becomes
 * Instance, and later copies destroy their whole GameObject. Reading Instance before that returns
 * null.
 */
using UnityEngine;

public class MonoSingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour {

    private static T _instance;
    public static T Instance {
        get {
            if(MonoSingletonPersistent<T>._instance == null) {
                MonoSingletonPersistent<T>._logError();
                return null;
            }
            return MonoSingletonPersistent<T>._instance;
        }
    }

    private static bool _awakeCalled;

    protected virtual void _awake() {
        MonoSingletonPersistent<T>._awakeCalled = true;
        if(MonoSingletonPersistent<T>._instance == null) {
            MonoSingletonPersistent<T>._instance = this as T;
            // DontDestroyOnLoad is applied only to root objects, so a child singleton does not
            // survive scene loads.
            if(this.gameObject.transform.parent == null) {
                DontDestroyOnLoad(this.gameObject);
            }
        }
        else if(MonoSingletonPersistent<T>._instance != this) {
            Destroy(this.gameObject);
        }
    }
    private static void _logError() {
        if(!MonoSingletonPersistent<T>._awakeCalled) {
            Debug.LogWarning("Awake not called on Singleton, make sure to invoke _awake() in MonoBehaviour Awake() in " + typeof(T));
        }
    }
}
