// Stand-in for UnityEngine: Component, a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        // The old shortcuts to a sibling component.
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; Unity's enabled is a property whose change calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
