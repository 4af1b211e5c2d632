/*
 * Movie-clip component backed by GAFBakedObjectsManager; Unity adds that manager with it, and it
 * also runs in edit mode.
 */
using GAF.Objects;
using UnityEngine;
using GAFInternal.Core;

namespace GAF.Core
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(GAFBakedObjectsManager))]
    [AddComponentMenu("GAF/GAFBakedMovieClip")]
    public class GAFBakedMovieClip : GAFMovieClipInternal<GAFBakedObjectsManager>
    {
    }
}
