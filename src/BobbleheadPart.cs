using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One piece of a bobblehead. It carries its attachment locators, material slots for face features
/// and colourable renderers, all set up in the inspector.
/// </summary>
public class BobbleheadPart : MonoBehaviour
{
	[Serializable]
	public class BobbleheadLocatorLimits
	{
		public Transform locator;

		public float leftRightRange;

		public float upDownRange;

		public float inOutRange;

		public float rollRange;

		public float pitchRange;

		public float yawRange;
	}

	[Serializable]
	public class BobbleheadMaterialPartLimts
	{
		public MeshRenderer materialOwner;

		public int materialIndex;

		public float leftRightRange;

		public float upDownRange;
	}

	[Serializable]
	public class BobbleheadColorInfo
	{
		public Renderer colorOwner;

		public int colorIndex;
	}

	[Serializable]
	public class BobbleheadLocatorPair : SerializedKeyValuePair<BobbleheadComponentType, BobbleheadLocatorLimits>
	{
	}

	[Serializable]
	public class BobbleheadMaterialPair : SerializedKeyValuePair<BobbleheadComponentType, BobbleheadMaterialPartLimts>
	{
	}

	[Serializable]
	public class BobbleheadColorPair : SerializedKeyValuePair<BobbleheadColorID, BobbleheadColorInfo>
	{
	}

	public BobbleheadComponentType m_partID;

	public string displayName;

	[SerializeField]
	private List<BobbleheadLocatorPair> locators = new List<BobbleheadLocatorPair>();

	[SerializeField]
	private List<BobbleheadMaterialPair> materialIndexes = new List<BobbleheadMaterialPair>();

	[SerializeField]
	private List<BobbleheadColorPair> m_colorables = new List<BobbleheadColorPair>();

	public Dictionary<BobbleheadComponentType, BobbleheadPart> m_connectedParts = new Dictionary<BobbleheadComponentType, BobbleheadPart>();

	public Dictionary<BobbleheadComponentType, BobbleheadComponent> m_materialComponents = new Dictionary<BobbleheadComponentType, BobbleheadComponent>();

	public Dictionary<BobbleheadComponentType, Material> m_materials = new Dictionary<BobbleheadComponentType, Material>();

	public BobbleheadComponent m_component;

	public BobbleheadPart m_parentPart;

	public BobbleheadObject m_ownerObject;

	private Dictionary<BobbleheadComponentType, BobbleheadLocatorLimits> _locators;

	private Dictionary<BobbleheadComponentType, BobbleheadMaterialPartLimts> _materialIndexes;

	public Dictionary<BobbleheadComponentType, BobbleheadLocatorLimits> m_locators
	{
		get
		{
			if (_locators == null)
			{
				_locators = new Dictionary<BobbleheadComponentType, BobbleheadLocatorLimits>();
				foreach (BobbleheadLocatorPair locator in locators)
				{
					_locators.Add(locator.Key, locator.Value);
				}
			}
			return _locators;
		}
	}

	/// <summary>
	/// Lazily built from the serialized list. Keys are the component types that can be drawn as a
	/// material on this part, such as eyes and mouth on a head.
	/// </summary>
	public Dictionary<BobbleheadComponentType, BobbleheadMaterialPartLimts> m_materialIndexes
	{
		get
		{
			if (_materialIndexes == null)
			{
				_materialIndexes = new Dictionary<BobbleheadComponentType, BobbleheadMaterialPartLimts>();
				foreach (BobbleheadMaterialPair materialIndex in materialIndexes)
				{
					_materialIndexes.Add(materialIndex.Key, materialIndex.Value);
				}
			}
			return _materialIndexes;
		}
	}

	/// <summary>
	/// Turns component sliders into a local transform, then recurses into attached parts so
	/// children follow. Offsets use the parent part's locator limits, or the owner's limits for
	/// root parts.
	/// </summary>
	public void UpdatePositionRotationScale()
	{
		if (m_component == null)
		{
			return;
		}
		Dictionary<BobbleheadComponentType, BobbleheadLocatorLimits> dictionary = (m_parentPart ? m_parentPart.m_locators : m_ownerObject.m_locators);
		Vector3 vector = new Vector3(m_component.m_leftRight, m_component.m_upDown, m_component.m_inOut) * 0.1f;
		Vector3 vector2 = new Vector3(m_component.m_yaw, m_component.m_pitch, m_component.m_roll);
		// A slider below 1 maps to 0.5–1 and one from 1 up maps to 1–1.5. For example, 0.5 gives
		// 0.75 and 1.5 gives 1.25.
		float num = ((m_component.m_girth < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_girth) : Mathf.Lerp(1f, 1.5f, m_component.m_girth - 1f));
		float num2 = ((m_component.m_height < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_height) : Mathf.Lerp(1f, 1.5f, m_component.m_height - 1f));
		float num3 = ((m_component.m_size < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_size) : Mathf.Lerp(1f, 1.5f, m_component.m_size - 1f));
		Vector3 vector3 = new Vector3(num, num2, 1f) * num3 * 1f;
		// The XOR makes the flip flag undo the default mirroring of mirrored types such as one
		// ear.
		if (BobbleheadHelper.ShouldMirrorPartType(m_partID) ^ (m_component.m_flipped > 0))
		{
			vector3.x *= -1f;
		}
		BobbleheadLocatorLimits bobbleheadLocatorLimits = (dictionary.ContainsKey(m_partID) ? dictionary[m_partID] : null);
		if (bobbleheadLocatorLimits != null)
		{
			vector.x *= bobbleheadLocatorLimits.leftRightRange;
			vector.y *= bobbleheadLocatorLimits.upDownRange;
			vector.z *= bobbleheadLocatorLimits.inOutRange;
			vector2.x *= bobbleheadLocatorLimits.yawRange;
			vector2.y *= bobbleheadLocatorLimits.pitchRange;
			vector2.z *= bobbleheadLocatorLimits.rollRange;
		}
		// The head locator axes point the other way, so left/right and in/out are reversed for the
		// head.
		if (m_partID == BobbleheadComponentType.Head)
		{
			vector.x *= -1f;
			vector.z *= -1f;
		}
		base.transform.localPosition = vector;
		base.transform.localEulerAngles = vector2;
		base.transform.localScale = vector3;
		foreach (KeyValuePair<BobbleheadComponentType, BobbleheadPart> m_connectedPart in m_connectedParts)
		{
			if ((bool)m_connectedPart.Value)
			{
				m_connectedPart.Value.UpdatePositionRotationScale();
			}
		}
	}

	/// <summary>
	/// Places eye and mouth textures by UV offset and scale. Every key in m_materialComponents
	/// needs entries in m_materialIndexes and m_materials, or the indexers throw.
	/// </summary>
	public void UpdateMaterialParts()
	{
		foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> materialComponent in m_materialComponents)
		{
			BobbleheadComponent value = materialComponent.Value;
			BobbleheadMaterialPartLimts bobbleheadMaterialPartLimts = m_materialIndexes[materialComponent.Key];
			Material material = m_materials[materialComponent.Key];
			Vector2 vector = new Vector2((0f - value.m_leftRight) * bobbleheadMaterialPartLimts.leftRightRange, (0f - value.m_upDown) * bobbleheadMaterialPartLimts.upDownRange) * 1f;
			// A larger slider shrinks the UV tile and so enlarges the feature. For example, all
			// sliders at 1 give (1.5, 1.5) × 1.5 = 2.25.
			Vector2 vector2 = new Vector2(2f - value.m_girth * 0.5f, 2f - value.m_height * 0.5f) * (2f - value.m_size * 0.5f);
			if (BobbleheadHelper.ShouldMirrorPartType(materialComponent.Key) ^ (materialComponent.Value.m_flipped > 0))
			{
				vector2.x *= -1f;
			}
			// The offset is shifted so scaling happens around the texture centre (0.5) and not
			// around a corner.
			vector.x -= 0.5f * vector2.x - 0.5f;
			vector.y -= 0.5f * vector2.y - 0.5f;
			material.mainTextureOffset = vector;
			material.mainTextureScale = vector2;
		}
	}

	/// <summary>
	/// Applies each configured colour group to its renderer slot, using the first matching config
	/// entry only.
	/// </summary>
	public void UpdateColors()
	{
		if (m_ownerObject == null)
		{
			return;
		}
		BobbleheadConfig config = m_ownerObject.GetConfig();
		if (config == null || config.m_materials == null)
		{
			return;
		}
		foreach (BobbleheadColorPair colorable in m_colorables)
		{
			foreach (BobbleheadMaterial material in config.m_materials)
			{
				if (material.m_group != colorable.Key)
				{
					continue;
				}
				BobbleheadColorInfo value = colorable.Value;
				if (!(value != null) || !(value.colorOwner != null))
				{
					break;
				}
				value.colorOwner.materials[value.colorIndex].color = material.ToColor();
				Texture texture = null;
				if (!string.IsNullOrEmpty(material.m_texture))
				{
					string partname = material.m_texture;
					string bundlename = "bobbleheadpart";
					texture = AssetBundleManager.LoadAsset<Texture>(partname, bundlename);
				}
				value.colorOwner.materials[value.colorIndex].mainTexture = texture;
				break;
			}
		}
	}
}
