/*
 * Generic base giving a MonoBehaviour subclass one shared instance. Instance builds a new
 * GameObject with the component on first access and calls Init. Awake keeps the first instance and
 * destroys the objects of later duplicates, and OnDestroy clears the reference so the next access
 * builds a fresh one.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;
	
	public bool DontDestroy = true;
	public static T Instance
	{
		get {
			if (_instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				_instance = go.AddComponent<T>();
				_instance.Init();
			}
			return _instance;
		}
	}
	
	protected MonoSingleton()
	{
	}
	
	protected virtual void Init()
	{
	}

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
            
        }

		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}
	
	protected virtual void Start()
	{
		if (DontDestroy)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
