/*
 * The single animated object and the object manager set up their renderer the same way: each
 * reload first switches off shadow casting and receiving, then hands over to the base class
 * reload.
 */
using System;
using UnityEngine;
using Debuger = UnityEngine.Debug;
using GAF.Core;
using GAFInternal;
using GAFInternal.Objects;

namespace GAF.Objects
{
	[AddComponentMenu( "" )]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class GAFObject : GAFObjectInternal
	{
		#region Overridden methods and properties
		public override void reload()
		{
			cachedRenderer.castShadows = false;
			cachedRenderer.receiveShadows = false;
			base.reload();
		}
		#endregion
	}

	[Serializable]
    [AddComponentMenu("")]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class GAFObjectsManager: GAFObjectsManagerInternal<GAFObject>
	{
		#region Overridden methods and properties
		public override void reload()
		{
			cachedRenderer.castShadows = false;
			cachedRenderer.receiveShadows = false;
			base.reload();
		}
		#endregion
	}
}
