/*
 * Movie-clip component backed by GAFObjectsManager, which Unity adds with it; it also runs in edit
 * mode.
 */
using GAF.Objects;
using UnityEngine;
using GAFInternal.Core;

namespace GAF.Core
{
    [ExecuteInEditMode]
	[RequireComponent(typeof(GAFObjectsManager))]
	[AddComponentMenu("GAF/GAFMovieClip")]
    public class GAFMovieClip : GAFMovieClipInternal<GAFObjectsManager>
	{
	}
}
