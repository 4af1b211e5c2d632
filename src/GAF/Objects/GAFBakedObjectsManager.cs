/*
 * Manager for baked GAF objects. Its reload turns off light probes, reflection probes and shadow
 * casting and receiving on the cached renderer before running the base reload, and it runs in edit
 * mode with one allowed per GameObject.
 */
using UnityEngine;
using GAFInternal.Objects;
using UnityEngine.Rendering;

namespace GAF.Objects
{
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    [DisallowMultipleComponent]
    [System.Serializable]
    public class GAFBakedObjectsManager : GAFBakedObjectsManagerInternal<GAFBakedObject>  
	{
        //----------------------------------
        //
        //     PUBLIC METHODS
        //
        //----------------------------------

        #region PUBLIC METHODS

        public override void reload()
        {
            cachedRenderer.useLightProbes = false;
            cachedRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
            cachedRenderer.shadowCastingMode = ShadowCastingMode.Off;
            cachedRenderer.receiveShadows = false;
            base.reload();
        }

        public override void deepClear()
        {
            // Each baked object's controller is removed first; base.deepClear runs only after the
            // loop.
            foreach(var lChild in this.m_BakedObjects)
                lChild.removeController();
            base.deepClear();
        }

        #endregion
    }
}
