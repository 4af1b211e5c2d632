/*
 * GAF object whose reload switches off light probes, reflection probes and shadows on its cached
 * renderer, then runs the base reload; one is allowed per GameObject, and it also runs in edit
 * mode.
 */
using UnityEngine;
using GAFInternal.Objects;
using GAFInternal.Core;
using GAFInternal.Utils;
using GAFInternal.Animation;
using UnityEngine.Rendering;

namespace GAF.Objects
{
    [ExecuteInEditMode]
    [AddComponentMenu("")]
	[DisallowMultipleComponent]
	public class GAFObject: GAFObjectInternal  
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
