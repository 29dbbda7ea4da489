/*
 * One piece of a bobblehead figure. It turns the sliders of its BobbleheadComponent into a local
 * transform, a face-material UV layout and renderer colors. Its serialized locator, material-slot
 * and colorable lists are turned lazily into dictionaries, which BobbleheadObject uses when
 * attaching children and swapping materials. The owner fills m_parentPart, m_connectedParts,
 * m_materials and m_materialComponents, and the three Update methods read those links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BobbleheadPart : MonoBehaviour
{
	/// <summary>
	/// An attachment point for a child part, with multipliers for that child's position and
	/// rotation sliders.
	/// </summary>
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

	/// <summary>
	/// A renderer material slot that holds a face material, with ranges that scale its texture
	/// offset.
	/// </summary>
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

	/// <summary>
	/// Inspector-editable key/value entries that the getters below turn into dictionaries.
	/// </summary>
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

	/// <summary>
	/// Built once on first access; a duplicate key throws there, and later changes to the list are
	/// not seen.
	/// </summary>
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
	/// Position sliders are scaled by 0.1 and then by the locator limits for this part's type. The
	/// limits come from the parent part, or from the owner when there is no parent. Girth, height
	/// and size each map 0..1 to 0.5..1 and 1..2 to 1..1.5, with Lerp clamping beyond that: girth
	/// 0.5 gives 0.75 and girth 2 gives 1.5.
	/// </summary>
	public void UpdatePositionRotationScale()
	{
		if (m_component == null)
		{
			return;
		}
		Dictionary<BobbleheadComponentType, BobbleheadLocatorLimits> locatorLimits = (m_parentPart ? m_parentPart.m_locators : m_ownerObject.m_locators);
		Vector3 position = new Vector3(m_component.m_leftRight, m_component.m_upDown, m_component.m_inOut) * 0.1f;
		Vector3 rotation = new Vector3(m_component.m_yaw, m_component.m_pitch, m_component.m_roll);
		float girth = ((m_component.m_girth < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_girth) : Mathf.Lerp(1f, 1.5f, m_component.m_girth - 1f));
		float height = ((m_component.m_height < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_height) : Mathf.Lerp(1f, 1.5f, m_component.m_height - 1f));
		float size = ((m_component.m_size < 1f) ? Mathf.Lerp(0.5f, 1f, m_component.m_size) : Mathf.Lerp(1f, 1.5f, m_component.m_size - 1f));
		Vector3 scale = new Vector3(girth, height, 1f) * size;
		// The type's mirroring and the flipped flag cancel each other: a mirrored type that is
		// flipped ends up unmirrored.
		if (BobbleheadHelper.ShouldMirrorPartType(m_partID) ^ (m_component.m_flipped > 0))
		{
			scale.x *= -1f;
		}
		BobbleheadLocatorLimits limits = (locatorLimits.ContainsKey(m_partID) ? locatorLimits[m_partID] : null);
		if (limits != null)
		{
			position.x *= limits.leftRightRange;
			position.y *= limits.upDownRange;
			position.z *= limits.inOutRange;
			// Rotation is stored as (yaw, pitch, roll) in Euler x, y, z.
			rotation.x *= limits.yawRange;
			rotation.y *= limits.pitchRange;
			rotation.z *= limits.rollRange;
		}
		if (m_partID == BobbleheadComponentType.Head)
		{
			position.x *= -1f;
			position.z *= -1f;
		}
		base.transform.localPosition = position;
		base.transform.localEulerAngles = rotation;
		base.transform.localScale = scale;
		// Recurses into every live connected part.
		foreach (KeyValuePair<BobbleheadComponentType, BobbleheadPart> connectedPart in m_connectedParts)
		{
			if (connectedPart.Value)
			{
				connectedPart.Value.UpdatePositionRotationScale();
			}
		}
	}

	/// <summary>
	/// Centers each face texture. Tiling is (2 − girth/2, 2 − height/2) × (2 − size/2), and 0.5 −
	/// 0.5·tiling is added to the offset. For example, girth 1 and size 2 give tiling.x 1.5 and an
	/// x shift of −0.25. Every key in m_materialComponents must also be in m_materialIndexes and
	/// m_materials.
	/// </summary>
	public void UpdateMaterialParts()
	{
		foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> materialComponent in m_materialComponents)
		{
			BobbleheadComponent component = materialComponent.Value;
			BobbleheadMaterialPartLimts limits = m_materialIndexes[materialComponent.Key];
			Material material = m_materials[materialComponent.Key];
			// The offset moves against the slider, scaled by the slot's ranges.
			Vector2 offset = new Vector2(-component.m_leftRight * limits.leftRightRange, -component.m_upDown * limits.upDownRange);
			Vector2 tiling = new Vector2(2f - component.m_girth * 0.5f, 2f - component.m_height * 0.5f) * (2f - component.m_size * 0.5f);
			if (BobbleheadHelper.ShouldMirrorPartType(materialComponent.Key) ^ (materialComponent.Value.m_flipped > 0))
			{
				tiling.x *= -1f;
			}
			offset.x -= 0.5f * tiling.x - 0.5f;
			offset.y -= 0.5f * tiling.y - 0.5f;
			material.mainTextureOffset = offset;
			material.mainTextureScale = tiling;
		}
	}

	/// <summary>
	/// For each colorable, the first config material in the same group sets its color and main
	/// texture; an empty texture name clears the texture. Nothing happens without an owner or a
	/// config.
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
				BobbleheadColorInfo colorInfo = colorable.Value;
				if (colorInfo == null || colorInfo.colorOwner == null)
				{
					break;
				}
				// colorIndex must be below the renderer's material count.
				colorInfo.colorOwner.materials[colorInfo.colorIndex].color = material.ToColor();
				Texture texture = null;
				if (!string.IsNullOrEmpty(material.m_texture))
				{
					texture = AssetBundleManager.LoadAsset<Texture>(material.m_texture, "bobbleheadpart");
				}
				colorInfo.colorOwner.materials[colorInfo.colorIndex].mainTexture = texture;
				break;
			}
		}
	}
}
