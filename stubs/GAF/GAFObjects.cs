// Stand-in for GAF's object layer (GAFInternal.Objects): the bases of the game's GAFObject,
// GAFObjectsManager and GAFBakedObjectsManager, and GAF.Objects.GAFBakedObject. They only keep the
// renderer and the list of baked objects; nothing is built or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Objects
{
    /// <summary>Common base: the object's Renderer (a MeshRenderer is added if there is none) and the reload/deepClear hooks.</summary>
    public abstract class GAFRendererBehaviour : MonoBehaviour
    {
        Renderer m_Renderer;

        public Renderer cachedRenderer
        {
            get
            {
                if (m_Renderer == null) m_Renderer = GetComponent<Renderer>();
                if (m_Renderer == null) m_Renderer = gameObject.AddComponent<MeshRenderer>();
                return m_Renderer;
            }
        }

        public virtual void reload() { }
        public virtual void deepClear() { }
    }

    public class GAFObjectInternal : GAFRendererBehaviour { }

    public class GAFObjectsManagerInternal<T> : GAFRendererBehaviour where T : GAFObjectInternal { }

    public class GAFBakedObjectsManagerInternal<T> : GAFRendererBehaviour where T : GAF.Objects.GAFBakedObject
    {
        protected List<T> m_BakedObjects = new List<T>();

        public override void deepClear() { m_BakedObjects.Clear(); }
    }
}

namespace GAF.Objects
{
    /// <summary>A baked (non-component) GAF object; it may own a controller component.</summary>
    public class GAFBakedObject
    {
        /// <summary>Host setting: the controller component attached for this object, if any.</summary>
        public MonoBehaviour controller { get; set; }

        public void removeController()
        {
            if (controller != null) Object.Destroy(controller);
            controller = null;
        }
    }
}
