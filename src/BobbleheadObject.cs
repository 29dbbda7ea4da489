/*
 * Builds a bobblehead figure from a BobbleheadConfig by instantiating part prefabs from the
 * "bobbleheadpart" asset bundle under three root transforms. SetConfig stores the config and
 * rebuilds the figure: the body, then the head, then the face, hair and hat parts attached to the
 * head, then the prop. m_parts and each BobbleheadPart's parent, child and owner links let
 * UpdatePart swap one slot later without a full rebuild. Color and texture edits are written into
 * the config, and then every part is refreshed from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BobbleheadObject : MonoBehaviour
{
	private Dictionary<BobbleheadComponentType, BobbleheadPart.BobbleheadLocatorLimits> _locators;

	/// <summary>
	/// Built on first access from the serialized list and then reused, so later edits to that list
	/// are not seen. A duplicate key makes that first access throw. Parts whose parent is a plain
	/// root transform read their placement limits from here.
	/// </summary>
	public Dictionary<BobbleheadComponentType, BobbleheadPart.BobbleheadLocatorLimits> m_locators
	{
		get
		{
			if (_locators == null)
			{
				_locators = new Dictionary<BobbleheadComponentType, BobbleheadPart.BobbleheadLocatorLimits>();
				foreach (BobbleheadPart.BobbleheadLocatorPair locator in locators)
				{
					_locators.Add(locator.Key, locator.Value);
				}
			}
			return _locators;
		}
	}

	/// <summary>
	/// At most one live part per slot: AddPart uses Add, and BuildFromConfig clears the map before
	/// rebuilding.
	/// </summary>
	public Dictionary<BobbleheadComponentType, BobbleheadPart> m_parts = new Dictionary<BobbleheadComponentType, BobbleheadPart>();

	[SerializeField]
	private List<BobbleheadPart.BobbleheadLocatorPair> locators = new List<BobbleheadPart.BobbleheadLocatorPair>();

	public Transform m_bodyRoot;

	public Transform m_headRoot;

	public Transform m_propRoot;

	private BobbleheadConfig m_config;

	/// <summary>
	/// Local position of m_headRoot, captured the first time a head is placed; null until then.
	/// </summary>
	private Vector3? m_headRootBase;

	/// <summary>
	/// Puts the head root back at its captured local position, then moves it in world space onto
	/// the head part's own Head locator. The head part is a child of the head root, so it moves
	/// with it. This throws if the head prefab has no Head locator.
	/// </summary>
	private void PlaceHeadRoot(BobbleheadPart head)
	{
		if (!m_headRootBase.HasValue)
		{
			m_headRootBase = m_headRoot.localPosition;
		}
		m_headRoot.localPosition = m_headRootBase.Value;
		m_headRoot.position = head.m_locators[BobbleheadComponentType.Head].locator.position;
	}

	public void SetConfig(BobbleheadConfig config)
	{
		m_config = config;
		BuildFromConfig();
	}

	public BobbleheadConfig GetConfig()
	{
		return m_config;
	}

	public void BuildFromConfig()
	{
		if (m_config == null)
		{
			return;
		}
		// Only the body, prop and head are destroyed directly; the other parts were parented to
		// the head part or to its locators.
		BobbleheadPart bobbleheadPart = (m_parts.ContainsKey(BobbleheadComponentType.Body) ? m_parts[BobbleheadComponentType.Body] : null);
		if (bobbleheadPart != null)
		{
			Object.Destroy(bobbleheadPart.gameObject);
		}
		bobbleheadPart = (m_parts.ContainsKey(BobbleheadComponentType.Prop) ? m_parts[BobbleheadComponentType.Prop] : null);
		if (bobbleheadPart != null)
		{
			Object.Destroy(bobbleheadPart.gameObject);
		}
		bobbleheadPart = (m_parts.ContainsKey(BobbleheadComponentType.Head) ? m_parts[BobbleheadComponentType.Head] : null);
		if (bobbleheadPart != null)
		{
			Object.Destroy(bobbleheadPart.gameObject);
		}
		m_parts.Clear();
		// Eyes and mouth have no objects of their own. They are material swaps on the head's
		// renderers, so they are handed to the head's AddPart call.
		Dictionary<BobbleheadComponentType, BobbleheadComponent> faceMaterials = new Dictionary<BobbleheadComponentType, BobbleheadComponent>();
		faceMaterials.Add(BobbleheadComponentType.EyeLeft, m_config.m_eyeLeft);
		faceMaterials.Add(BobbleheadComponentType.EyeRight, m_config.m_eyeRight);
		faceMaterials.Add(BobbleheadComponentType.Mouth, m_config.m_mouth);
		bobbleheadPart = AddPart(m_bodyRoot, m_config.m_body, null, BobbleheadComponentType.Body);
		bobbleheadPart = AddPart(m_headRoot, m_config.m_head, faceMaterials, BobbleheadComponentType.Head);
		// Every face, hair and hat part uses the head as its parent part, so AddPart can find the
		// head's locator for each type.
		Transform parentPart = bobbleheadPart.transform;
		bobbleheadPart = AddPart(parentPart, m_config.m_nose, null, BobbleheadComponentType.Nose);
		bobbleheadPart = AddPart(parentPart, m_config.m_earLeft, null, BobbleheadComponentType.EarLeft);
		bobbleheadPart = AddPart(parentPart, m_config.m_earRight, null, BobbleheadComponentType.EarRight);
		bobbleheadPart = AddPart(parentPart, m_config.m_glasses, null, BobbleheadComponentType.Glasses);
		bobbleheadPart = AddPart(parentPart, m_config.m_hairStyle, null, BobbleheadComponentType.HairStyle);
		bobbleheadPart = AddPart(parentPart, m_config.m_eyeBrowLeft, null, BobbleheadComponentType.EyeBrowLeft);
		bobbleheadPart = AddPart(parentPart, m_config.m_eyeBrowRight, null, BobbleheadComponentType.EyeBrowRight);
		bobbleheadPart = AddPart(parentPart, m_config.m_facialHair, null, BobbleheadComponentType.FacialHair);
		bobbleheadPart = AddPart(parentPart, m_config.m_hat, null, BobbleheadComponentType.Hat);
		bobbleheadPart = AddPart(m_propRoot, m_config.m_prop, null, BobbleheadComponentType.Prop);
	}

	/// <summary>
	/// Returns null and records nothing when the slot is empty or the prefab is missing. When
	/// parentPart has a BobbleheadPart, the new object goes under that part's locator for this
	/// type, or under the part itself if it has none. Any older connected entry for the type is
	/// removed first, so the Add below cannot throw.
	/// </summary>
	private BobbleheadPart AddPart(Transform parentPart, BobbleheadComponent comp, Dictionary<BobbleheadComponentType, BobbleheadComponent> materialComponents, BobbleheadComponentType type)
	{
		if (comp == null)
		{
			Debug.Log("component doens't exist for type: " + type);
			return null;
		}
		GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(comp.m_partname, "bobbleheadpart");
		if (prefab != null)
		{
			Transform parent = parentPart;
			BobbleheadPart parentBobbleheadPart = parentPart.GetComponent<BobbleheadPart>();
			if (parentBobbleheadPart != null)
			{
				if (parentBobbleheadPart.m_locators.ContainsKey(type))
				{
					parent = parentBobbleheadPart.m_locators[type].locator;
				}
				if (parentBobbleheadPart.m_connectedParts.ContainsKey(type))
				{
					parentBobbleheadPart.m_connectedParts.Remove(type);
				}
			}
			// For the body, head and prop, m_parentPart stays null because their parents are plain
			// roots. Their placement then uses the owner's locators.
			BobbleheadPart newPart = Object.Instantiate(prefab, parent).GetComponent<BobbleheadPart>();
			newPart.m_ownerObject = this;
			newPart.m_parentPart = parentPart.GetComponent<BobbleheadPart>();
			if (parentBobbleheadPart != null)
			{
				parentBobbleheadPart.m_connectedParts.Add(type, newPart);
			}
			newPart.m_component = comp;
			if (materialComponents != null)
			{
				foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> materialComponent in materialComponents)
				{
					if (newPart.m_materialIndexes.ContainsKey(materialComponent.Key))
					{
						newPart.m_materialComponents.Add(materialComponent.Key, materialComponent.Value);
						// Each face material is cloned so that the UV edits from
						// UpdateMaterialParts change only this part, not the bundle asset.
						Material material = Object.Instantiate(AssetBundleManager.LoadAsset<Material>(materialComponent.Value.m_partname, "bobbleheadpart"));
						BobbleheadPart.BobbleheadMaterialPartLimts limits = newPart.m_materialIndexes[materialComponent.Key];
						// Renderer.materials returns a copy of the array, so the edited array must
						// be assigned back.
						Material[] materials = limits.materialOwner.materials;
						materials[limits.materialIndex] = material;
						limits.materialOwner.materials = materials;
						newPart.m_materials.Add(materialComponent.Key, material);
					}
				}
			}
			// These run only after the links and materials are set: placement reads m_parentPart,
			// and UpdateMaterialParts needs m_materials filled.
			newPart.UpdatePositionRotationScale();
			newPart.UpdateMaterialParts();
			newPart.UpdateColors();
			if (type == BobbleheadComponentType.Head)
			{
				PlaceHeadRoot(newPart);
			}
			m_parts.Add(type, newPart);
			return newPart;
		}
		return null;
	}

	/// <summary>
	/// Eye and mouth types swap a material on the head. Any other type replaces the part's object
	/// while keeping its parent link. Children are re-attached where the new prefab has a locator
	/// for them, and face materials are reused where it has a slot for them.
	/// </summary>
	public void UpdatePart(BobbleheadComponentType type, BobbleheadComponent comp)
	{
		if (type == BobbleheadComponentType.EyeLeft || type == BobbleheadComponentType.EyeRight || type == BobbleheadComponentType.Mouth)
		{
			BobbleheadPart head = (m_parts.ContainsKey(BobbleheadComponentType.Head) ? m_parts[BobbleheadComponentType.Head] : null);
			if (head != null)
			{
				// The material is swapped only when the head has this slot and the component
				// actually changed. The refresh below runs either way.
				if (head.m_materialComponents.ContainsKey(type) && head.m_materialComponents[type] != comp)
				{
					head.m_materialComponents[type] = comp;
					Material material = Object.Instantiate(AssetBundleManager.LoadAsset<Material>(comp.m_partname, "bobbleheadpart"));
					BobbleheadPart.BobbleheadMaterialPartLimts limits = head.m_materialIndexes[type];
					Material[] materials = limits.materialOwner.materials;
					materials[limits.materialIndex] = material;
					limits.materialOwner.materials = materials;
					if (head.m_materials.ContainsKey(type) && head.m_materials[type] != null)
					{
						Object.Destroy(head.m_materials[type]);
						head.m_materials[type] = material;
					}
					else
					{
						head.m_materials.Add(type, material);
					}
				}
				head.UpdateMaterialParts();
				head.UpdateColors();
			}
		}
		else
		{
			// A slot with no live part, such as one that was empty at build time, cannot be filled
			// through this method.
			if (!m_parts.ContainsKey(type))
			{
				return;
			}
			BobbleheadPart part = m_parts[type];
			if (part.m_component != comp)
			{
				Dictionary<BobbleheadComponentType, BobbleheadPart> connectedParts = Helpers.CopyDictionary(part.m_connectedParts);
				Dictionary<BobbleheadComponentType, BobbleheadComponent> materialComponents = Helpers.CopyDictionary(part.m_materialComponents);
				Dictionary<BobbleheadComponentType, Material> materials = Helpers.CopyDictionary(part.m_materials);
				foreach (BobbleheadPart connectedPart in connectedParts.Values)
				{
					if (connectedPart)
					{
						// Children are detached first so that destroying the old part does not
						// destroy them too.
						connectedPart.transform.SetParent(null);
					}
				}
				Transform parent = part.transform.parent;
				BobbleheadPart parentPart = part.m_parentPart;
				if (parentPart && parentPart.m_connectedParts.ContainsKey(type))
				{
					parentPart.m_connectedParts.Remove(type);
				}
				Object.Destroy(part.gameObject);
				GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(comp.m_partname, "bobbleheadpart");
				if (prefab)
				{
					GameObject instance = Object.Instantiate(prefab, parent);
					if (instance)
					{
						part = instance.GetComponent<BobbleheadPart>();
						m_parts[type] = part;
						part.m_component = comp;
						part.m_connectedParts.Clear();
						part.m_materials.Clear();
						part.m_materialComponents = Helpers.CopyDictionary(materialComponents);
						part.m_ownerObject = this;
						part.m_parentPart = parentPart;
						if (part.m_parentPart)
						{
							part.m_parentPart.m_connectedParts.Add(type, part);
						}
						foreach (KeyValuePair<BobbleheadComponentType, BobbleheadPart> connectedPart in connectedParts)
						{
							if (connectedPart.Value != null)
							{
								// A child with no matching locator on the new part is destroyed
								// and dropped from m_parts.
								if (part.m_locators.ContainsKey(connectedPart.Key))
								{
									connectedPart.Value.transform.SetParent(part.m_locators[connectedPart.Key].locator);
									part.m_connectedParts.Add(connectedPart.Key, connectedPart.Value);
									connectedPart.Value.m_parentPart = part;
									connectedPart.Value.UpdatePositionRotationScale();
								}
								else
								{
									Object.Destroy(connectedPart.Value.gameObject);
									m_parts.Remove(connectedPart.Key);
								}
							}
						}
						foreach (KeyValuePair<BobbleheadComponentType, Material> material in materials)
						{
							if (material.Value != null)
							{
								// Face materials that the new prefab has no slot for are destroyed
								// rather than carried over.
								if (part.m_materialIndexes.ContainsKey(material.Key))
								{
									Material[] ownerMaterials = part.m_materialIndexes[material.Key].materialOwner.materials;
									ownerMaterials[part.m_materialIndexes[material.Key].materialIndex] = material.Value;
									part.m_materialIndexes[material.Key].materialOwner.materials = ownerMaterials;
									part.m_materials.Add(material.Key, material.Value);
								}
								else
								{
									Object.Destroy(material.Value);
								}
							}
						}
					}
				}
			}
			// When the component is unchanged, only this refresh runs on the existing part, which
			// reapplies edited slider values.
			part.UpdatePositionRotationScale();
			part.UpdateMaterialParts();
			part.UpdateColors();
			if (type == BobbleheadComponentType.Head)
			{
				PlaceHeadRoot(part);
			}
		}
	}

	/// <summary>
	/// Channels are stored as truncated 0–255 integers, so 0.5 becomes 127. Parts read these values
	/// back from the config.
	/// </summary>
	public void UpdateColor(BobbleheadColorID id, Color color)
	{
		BobbleheadMaterial material = BobbleheadHelper.GetMaterial(m_config, id);
		material.m_r = (int)(color.r * 255f);
		material.m_g = (int)(color.g * 255f);
		material.m_b = (int)(color.b * 255f);
		UpdateColors();
	}

	/// <summary>
	/// Only the name is stored; each part loads the texture in its UpdateColors, and an empty name
	/// clears it.
	/// </summary>
	public void UpdateTexture(BobbleheadColorID id, string textureName)
	{
		BobbleheadHelper.GetMaterial(m_config, id).m_texture = textureName;
		UpdateColors();
	}

	private void UpdateColors()
	{
		foreach (KeyValuePair<BobbleheadComponentType, BobbleheadPart> m_part in m_parts)
		{
			if (m_part.Value != null)
			{
				m_part.Value.UpdateColors();
			}
		}
	}

	/// <summary>
	/// Falls back to unit scale when no body was built.
	/// </summary>
	public Vector3 GetBodyScale()
	{
		if (m_parts.ContainsKey(BobbleheadComponentType.Body))
		{
			return m_parts[BobbleheadComponentType.Body].transform.localScale;
		}
		return Vector3.one;
	}
}
