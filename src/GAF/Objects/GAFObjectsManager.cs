/*
 * Manager for plain GAF objects. Its reload disables light probes, reflection probes and shadow
 * casting and receiving on its cached renderer before calling the base reload, and it runs in edit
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
    public class GAFObjectsManager : GAFObjectsManagerInternal<GAFObject>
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

        #endregion
    }
}
