// Stand-in for Unity's Component and Behaviour (UnityEngine): lookups on the owning GameObject, enabled state.

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        /// <summary>
        /// Any string is compared as it stands in this stub, whereas Unity reports an error for a
        /// tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        /// <summary>Instantiate calls this on each cloned engine component after copying its fields.</summary>
        protected internal virtual void AfterClone(Component source) { }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy)
                {
                    if (value) Host.EnableBehaviour(mb);
                    else Host.DisableBehaviour(mb);
                }
            }
        }
        public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy;
    }
}
