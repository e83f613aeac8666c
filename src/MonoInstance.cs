using UnityEngine;

/// <summary>
/// base of the scene singletons: the one instance of T is reachable as MonoInstance&lt;T&gt;.instance once it has awoken
/// </summary>
public abstract class MonoInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance;

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
