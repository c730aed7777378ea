// Stand-in for the Noodle SDK's singleton base class: one instance kept across scenes, later copies destroy themselves.
using UnityEngine;

namespace Noodle
{
    public class NoodleSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        /// <summary>
        /// The one in the scene, else a new object carrying it.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }

        /// <summary>
        /// False on a later copy, which destroys itself in Awake.
        /// </summary>
        public bool IsValidSingleton
        {
            get { return instance == this; }
        }

        protected virtual void Awake()
        {
            if (instance == null || instance == this)
            {
                instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Debug.Log("[" + typeof(T).Name + "] A copy of the singleton destroys itself.");
                Destroy(gameObject);
            }
        }
    }
}
