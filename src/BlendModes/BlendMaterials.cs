/*
 * Builds the materials that blend-mode effects put on renderers. Normal mode gets a new built-in
 * material. Other modes load a shader from Resources at "BlendModes/{objectType}/{renderMode}" and
 * turn on a keyword for the mode. Sprite and UI results are shared through a three-level cache
 * keyed by object kind, render mode and blend mode, while mesh and particle requests build a new
 * material every time.
 */
using UnityEngine;

using System.Collections.Generic;

namespace BlendModes
{
	public static class BlendMaterials
	{
		private static Dictionary<ObjectType, Dictionary<RenderMode, Dictionary<BlendMode, Material>>> cachedMaterials = new Dictionary<ObjectType, Dictionary<RenderMode, Dictionary<BlendMode, Material>>>();

		public static Material GetMaterial(ObjectType objectType, RenderMode renderMode, BlendMode blendMode)
		{
			// Normal mode is never cached: each call makes a fresh material, and UI kinds or
			// anything not listed get null.
			if (blendMode == BlendMode.Normal)
			{
				if (objectType == ObjectType.MeshDefault)
				{
					return new Material(Shader.Find("Diffuse")) { hideFlags = HideFlags.HideAndDontSave };
				}
				else if (objectType == ObjectType.SpriteDefault)
				{
					return new Material(Shader.Find("Sprites/Default")) { hideFlags = HideFlags.HideAndDontSave };
				}
				else if (objectType == ObjectType.ParticleDefault)
				{
					return new Material(Shader.Find("Sprites/Default")) { hideFlags = HideFlags.HideAndDontSave };
				}

				return null;
			}

			// In the editor the framebuffer path is replaced by the grab path, so both the cache
			// key and the shader path use Grab there.
			if (Application.isEditor && renderMode == RenderMode.Framebuffer)
			{
				renderMode = RenderMode.Grab;
			}

			// Mesh and particle kinds skip the lookup, so each caller receives its own material.
			if (objectType != ObjectType.MeshDefault &&
				objectType != ObjectType.ParticleDefault &&
				cachedMaterials.ContainsKey(objectType) &&
				cachedMaterials[objectType].ContainsKey(renderMode) &&
				cachedMaterials[objectType][renderMode].ContainsKey(blendMode))
			{
				return cachedMaterials[objectType][renderMode][blendMode];
			}

			// For example, SpriteDefault with Grab loads "BlendModes/SpriteDefault/Grab".
			var mat = new Material(Resources.Load<Shader>(string.Format("BlendModes/{0}/{1}", objectType, renderMode)));

			mat.hideFlags = HideFlags.HideAndDontSave;

			// The enum member's name prefixed with "BM" selects the blend variant inside the
			// loaded shader.
			mat.EnableKeyword("BM" + blendMode.ToString());

			if (!cachedMaterials.ContainsKey(objectType))
			{
				cachedMaterials.Add(objectType, new Dictionary<RenderMode, Dictionary<BlendMode, Material>>());
			}

			if (!cachedMaterials[objectType].ContainsKey(renderMode))
			{
				cachedMaterials[objectType].Add(renderMode, new Dictionary<BlendMode, Material>());
			}

			// For mesh and particle kinds only the first material made is stored, and it is never
			// read back.
			if (!cachedMaterials[objectType][renderMode].ContainsKey(blendMode))
			{
				cachedMaterials[objectType][renderMode].Add(blendMode, mat);
			}

			return mat;
		}
	}
}
