/*
 * Shows the owned flag, chosen from textures named by decoration ID, or hides the object when none
 * is owned.
 */
using System;
using System.Linq;
using drataVio.models.profiles;
using UnityEngine;

namespace town.environment
{
	public class TownDecorationFlagController : ATownDecoration
	{
		[SerializeField]
		Renderer[] _renderers;
		
		[SerializeField]
		Texture[] _flags;

		public override void MaybeShow(IUserProfileable user)
		{
			var flag = Array.Find(_flags, v => user.townDecorations.Contains(int.Parse(v.name)));
			if (!flag)
			{
				gameObject.SetActive(false);
				return;
			}
			
			var id = Shader.PropertyToID("_Diffuse");
			foreach (var render in _renderers)
			{
				var materials = render.sharedMaterials;
				// Writes into shared material slot 1, so every renderer using that material
				// changes, and renderers already showing the flag are skipped.
				if (materials[1].GetTexture(id) == flag) continue;
				materials[1].SetTexture(id, flag);
				render.sharedMaterials = materials;
			}
			
			gameObject.SetActive(true);
		}
	}
}
