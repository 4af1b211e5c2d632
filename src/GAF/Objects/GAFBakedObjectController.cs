/*
 * Per-object component that keeps a MeshCollider in step with a baked GAF object's current mesh.
 * init stores the object, and updateToState replaces the collider mesh while ignoring the
 * material.
 */
using UnityEngine;

namespace GAF.Objects
{
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(MeshCollider))]
	[System.Serializable]
	[AddComponentMenu("")]
	public class GAFBakedObjectController : MonoBehaviour  
	{
		//----------------------------------
		//
		//     PUBLIC METHODS
		//
		//----------------------------------

		#region PUBLIC METHODS

		public void init(GAFBakedObject _Object)
		{
			bakedObject = _Object;
		}
		
		public void updateToState(Mesh _Mesh, Material _Material)
		{
			// Clearing first makes the collider rebuild even when the same Mesh instance is passed
			// again.
			collider.sharedMesh = null;
			collider.sharedMesh = _Mesh;
		}
		
		#endregion

		//----------------------------------
		//
		//     GETTERS & SETTERS
		//
		//----------------------------------

		#region GETTERS & SETTERS

		public GAFBakedObject bakedObject { get; private set; }
		
		/// <summary>
		/// Fetched once and cached; RequireComponent ensures a MeshCollider exists.
		/// </summary>
		MeshCollider collider
		{get{if(null == m_Collider) m_Collider = this.GetComponent<MeshCollider>(); return m_Collider;}}
		
		private MeshCollider m_Collider;
		
		#endregion
	}
}
