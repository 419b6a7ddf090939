/*
 * Links baked GAF animation objects to Unity mesh colliders and sets up their shared renderer. The
 * manager turns off shadows before its base reload, and it detaches every object's controller
 * before its base clear. Each controller keeps its collider in step with the mesh it is handed.
 */
using System;

using UnityEngine;
using Debuger = UnityEngine.Debug;

using GAF;
using GAFInternal;
using GAFInternal.Objects;

namespace GAF.Objects
{
	[AddComponentMenu( "" )]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	[RequireComponent( typeof( MeshCollider ) )]
	[Serializable]
	public class GAFBakedObjectController : MonoBehaviour
	{
		#region Private members

		private MeshCollider m_Collider = null;

		#endregion // Private members

		#region Public properties


		public GAFBakedObject bakedObject { get; private set; }

		#endregion // Public properties

		#region Public methods

		public void init( GAFBakedObject _Object )
		{
            bakedObject = _Object;
		}

		public void updateToState( Mesh _Mesh, Material _Material )
		{
			// Assigning null first makes the MeshCollider rebuild its collision data even when the
			// same Mesh instance is passed again.
			this.collider.sharedMesh = null;
			this.collider.sharedMesh = _Mesh;
		}

		#endregion // Public methods

		#region Private properties

		private MeshCollider collider
		{
			get
			{
				// The lookup happens once and is cached; RequireComponent guarantees a
				// MeshCollider exists on this object.
				if( m_Collider == null )
				{
					m_Collider = GetComponent<MeshCollider>();
				}

				return m_Collider;
			}
		}

		#endregion // Private properties
	}

	[AddComponentMenu( "" )]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	[Serializable]
	public class GAFBakedObjectsManager: GAFBakedObjectsManagerInternal<GAFBakedObject>
	{
		#region Overridden methods and properties
		public override void reload()
		{
			cachedRenderer.castShadows = false;
			cachedRenderer.receiveShadows = false;
			base.reload();
		}

		public override void deepClear()
		{
            // Controllers are detached while the baked-object list is still populated, before the
            // base clear runs.
            foreach(GAFBakedObject _Object in m_BakedObjects)
            {
                _Object.removeController();
            }
			base.deepClear();
		}

		#endregion
	}
}
