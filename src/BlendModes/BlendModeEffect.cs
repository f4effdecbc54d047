/*
 * Swaps the material on whatever renderer sits on this object for one that draws with the chosen
 * blend mode, in play mode and in the editor. ObjectType detects the renderer kind, and Material
 * reads or writes that renderer's material. SetBlendMode fetches a material from BlendMaterials,
 * assigns it, destroys the one this effect made before, then reapplies texture and tint. OnEnable
 * applies the stored mode, and OnDisable puts back a Normal material with the texture kept.
 */
using UnityEngine;
using UnityEngine.UI;


namespace BlendModes
{
	[AddComponentMenu("Effects/Blend Mode")]
	[ExecuteInEditMode]
	public class BlendModeEffect : MonoBehaviour
	{

		[SerializeField]
		BlendMode _blendMode;

		[SerializeField]
		RenderMode _renderMode;

		[SerializeField]
		Texture2D _texture;

		[SerializeField]
		Color _tintColor = Color.white;

		// The last material this effect made for itself (every Normal, mesh and particle one), destroyed
		// once it is replaced; the shared sprite and UI materials stay.
		Material _ownMaterial;

		public BlendMode BlendMode
		{
			get
			{
				return _blendMode;
			}

			set
			{
				SetBlendMode(value, RenderMode);
			}
		}

		public RenderMode RenderMode
		{
			get
			{
				return _renderMode;
			}

			set
			{
				SetBlendMode(BlendMode, value);
			}
		}

		public Texture2D Texture
		{
			get
			{
				return _texture;
			}
			
			set
			{
				// Only mesh and particle materials belong to this effect alone, so only they
				// receive the texture. For other kinds only the field is stored.
				if (Material)
				{
					if (ObjectType == ObjectType.MeshDefault || ObjectType == ObjectType.ParticleDefault)
					{
						Material.mainTexture = value;
					}
				}

				_texture = value;
			}
		}

		public Color TintColor
		{
			get
			{
				return _tintColor;
			}
			
			set
			{
				if (Material)
				{
					if (ObjectType == ObjectType.MeshDefault || ObjectType == ObjectType.ParticleDefault)
					{
						Material.color = value;
					}
				}

				_tintColor = value;
			}
		}

		public ObjectType ObjectType
		{
			get
			{
				// Checks run in a fixed order, so an object with both an Image and a Text counts
				// as UIDefault.
				if (GetComponent<Image>())
				{
					return ObjectType.UIDefault;
				}
				else if (GetComponent<Text>())
				{
					return ObjectType.UIDefaultFont;
				}
				else if (GetComponent<SpriteRenderer>())
				{
					return ObjectType.SpriteDefault;
				}
				else if (GetComponent<MeshRenderer>())
				{
					return ObjectType.MeshDefault;
				}
				else if (GetComponent<ParticleSystem>())
				{
					return ObjectType.ParticleDefault;
				}

				return ObjectType.Unknown;
			}
		}

		public Material Material
		{
			get
			{
				if (ObjectType == ObjectType.UIDefault)
				{
					return GetComponent<Image>().material;
				}
				else if (ObjectType == ObjectType.UIDefaultFont)
				{
					return GetComponent<Text>().material;
				}
				else if (ObjectType == ObjectType.SpriteDefault)
				{
					return GetComponent<SpriteRenderer>().sharedMaterial;
				}
				else if (ObjectType == ObjectType.MeshDefault)
				{
					return GetComponent<MeshRenderer>().sharedMaterial;
				}
				else if (ObjectType == ObjectType.ParticleDefault)
				{
					return GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial;
				}

				return null;
			}
			
			set
			{
				if (ObjectType == ObjectType.UIDefault)
				{
					GetComponent<Image>().material = value;
				}
				else if (ObjectType == ObjectType.UIDefaultFont)
				{
					GetComponent<Text>().material = value;
				}
				else if (ObjectType == ObjectType.SpriteDefault)
				{
					GetComponent<SpriteRenderer>().sharedMaterial = value;
				}
				else if (ObjectType == ObjectType.MeshDefault)
				{
					GetComponent<MeshRenderer>().sharedMaterial = value;
				}
				else if (ObjectType == ObjectType.ParticleDefault)
				{
					GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial = value;
				}
			}
		}
		
		public void SetBlendMode(BlendMode blendMode, RenderMode renderMode = RenderMode.Grab)
		{
			// With no supported component nothing changes, not even the stored mode fields.
			if (ObjectType == ObjectType.Unknown)
			{
				return;
			}
			
			// The old owned material is held until the new one is assigned, so it is destroyed
			// only once the renderer no longer uses it. Only materials made for this effect alone
			// are recorded as owned; shared cached ones are never destroyed here.
			var previous = _ownMaterial;
			Material = BlendMaterials.GetMaterial(ObjectType, renderMode, blendMode);
			_ownMaterial = blendMode == BlendMode.Normal || ObjectType == ObjectType.MeshDefault || ObjectType == ObjectType.ParticleDefault ? Material : null;
			if (previous) DestroyImmediate(previous);
			// Self-assignment reruns the setters, so the stored texture and tint land on the new
			// material.
			Texture = Texture;
			TintColor = TintColor;

			// The fields are written last. For example, the BlendMode setter passes the current
			// RenderMode, which is still the old value at that point.
			_blendMode = blendMode;
			_renderMode = renderMode;
		}

		public void OnEnable()
		{
			// The renderer's current texture is copied into the field before its material is
			// replaced, so a mesh keeps its texture after the swap.
			if (Material && Material.mainTexture)
			{
				Texture = (Texture2D)Material.mainTexture;
			}

			SetBlendMode(BlendMode, RenderMode);
		}

		public void OnDisable()
		{
			var texture = Texture;

			// The Normal material is recorded as owned, so the next SetBlendMode destroys it. The
			// saved texture is then put back on any kind of material.
			var previous = _ownMaterial;
			Material = _ownMaterial = BlendMaterials.GetMaterial(ObjectType, RenderMode.Grab, BlendMode.Normal);
			if (previous) DestroyImmediate(previous);

			if (Material && texture)
			{
				Material.mainTexture = texture;
			}
		}
	}
}
