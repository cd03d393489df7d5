/*
 * Gives each subclass T one instance, reached through Instance. Instance returns the cached
 * object, or else finds one in the scene, or else creates a GameObject that carries T. Awake
 * registers the first copy and destroys later ones. Destruction or application quit clears the
 * cache through OnFinalize. Scene loads reach OnLoaded only on the registered copy.
 */
using UnityEngine;

namespace MELVEFEN.Main
{
    public abstract class FlMonoSingleton<T> : MonoBehaviour where T : FlMonoSingleton<T>
    {
        private static T _instance;
        
        protected FlMonoSingleton() { }

        private static bool _isQuitting = false;
        public static T Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                System.Type type = typeof(T);
                T found = FindObjectOfType(typeof(T)) as T;
                
                if (found == null)
                {
                    // Once quitting has started, no object is created, so reading Instance during
                    // shutdown returns null.
                    if (_isQuitting == false)
                    {
                        string key = type.ToString();
                        GameObject obj = new GameObject(key, type);
                        T created = obj.GetComponent<T>();
                        Initialize(created);
                    }
				}
				else
				{
					Initialize(found);
	            }
                return _instance;
            }
		}
    
        private static void Initialize(T instance)
        {
            if ( _instance == null ) {
                _instance = instance;
				_instance.OnInitialize();
            } else if ( _instance != instance ) {
                // Destroying a second copy keeps the registered one unique. The duplicate's own
                // OnDestroy then does nothing, because it is not the cached instance.
                Destroy(instance.gameObject);
            }
        }
        
        private static void Destroyed(T instance)
        {
            // Only the registered instance clears the cache, so a later read of Instance searches
            // or creates again.
            if ( _instance == instance ) {
				_instance.OnFinalize();
                _instance = null;
            }
        }
    
        private static void Loaded(T instance)
        {
            if ( _instance == instance ) {
                _instance.OnLoaded();
            }
        }
    
    
        void Awake()
        {
            Initialize(this as T);
		}
    
        void OnDestroy()
        {
            Destroyed(this as T);
        }
    
        void OnLevelWasLoaded()
        {
            Loaded(this as T);
        }
    
        void OnApplicationQuit()
        {
            // The flag is set first, so any Instance read later in the quit sequence cannot spawn
            // a replacement.
            _isQuitting = true;
            Destroyed(this as T);
		}

		// 以下必要に応じてオーバーライドする
        public virtual void OnInitialize()
        {
            gameObject.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(gameObject);
		}

		public virtual void OnFinalize()
		{

		}

		public virtual void OnLoaded()
		{
		}
    }
}
