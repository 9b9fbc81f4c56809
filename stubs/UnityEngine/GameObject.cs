// Stand-in for Unity's engine: GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform. Every GameObject's transform is a RectTransform. Nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool isAsset;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            AddComponentInternal(typeof(RectTransform));
            if (!isAsset)
            {
                Engine.objects.Add(this);
            }
        }

        /// <summary>
        /// A GameObject with no components yet: Instantiate adds the clones, its transform first.
        /// </summary>
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            if (!isAsset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !isActive)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (isActive == value)
            {
                return;
            }
            isActive = value;
            if (value)
            {
                Engine.Awaken(this);
            }
            else
            {
                Engine.StopInactiveCoroutines();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponentInternal(typeof(T));
            if (activeInHierarchy)
            {
                Engine.Awaken(this);
            }
            return component;
        }

        internal Component AddComponentInternal(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield, then once a frame as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] private Vector3 localScaleValue = Vector3.one;
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        /// <summary>
        /// World position: the parent's position plus the local one (no parent rotation or scale).
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.position + localPositionValue; }
            set { localPositionValue = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        /// <summary>
        /// In this stub the rotation is the local rotation unchanged, so a parent's rotation is
        /// never applied; Unity's rotation is the world rotation, composed through every parent.
        /// </summary>
        public Quaternion rotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            // Only the world position is kept here; Unity's SetParent with worldPositionStays also
            // keeps the world rotation and scale by adjusting the local ones.
            if (worldPositionStays)
            {
                position = world;
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                Engine.Awaken(gameObject);
            }
            else if (wasActive && !gameObject.activeInHierarchy)
            {
                Engine.StopInactiveCoroutines();
            }
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 sizeDeltaValue;

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        /// <summary>
        /// The local x and y, as if the anchors sat on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
