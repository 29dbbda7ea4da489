using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a bobblehead figure from a BobbleheadConfig and owns the instantiated parts, keyed by
/// component type, so single parts can be swapped later.
/// </summary>
public class BobbleheadObject : MonoBehaviour
{
	private Dictionary<BobbleheadComponentType, BobbleheadPart.BobbleheadLocatorLimits> _locators;

	/// <summary>
	/// Built lazily from the serialized locator list on first read; a duplicate key in that list
	/// makes Dictionary.Add throw here.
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

	public Dictionary<BobbleheadComponentType, BobbleheadPart> m_parts = new Dictionary<BobbleheadComponentType, BobbleheadPart>();

	[SerializeField]
	private List<BobbleheadPart.BobbleheadLocatorPair> locators = new List<BobbleheadPart.BobbleheadLocatorPair>();

	public Transform m_bodyRoot;

	public Transform m_headRoot;

	public Transform m_propRoot;

	private BobbleheadConfig m_config;

	private Vector3? m_headRootBase;

	private void PlaceHeadRoot(BobbleheadPart head)
	{
		if (!m_headRootBase.HasValue)
		{
			m_headRootBase = m_headRoot.localPosition;
		}
		m_headRoot.localPosition = m_headRootBase.Value;
		m_headRoot.position = head.m_locators[BobbleheadComponentType.Head].locator.position;
	}

	/// <summary>
	/// Replacing the config rebuilds every part immediately.
	/// </summary>
	public void SetConfig(BobbleheadConfig config)
	{
		m_config = config;
		BuildFromConfig();
	}

	public BobbleheadConfig GetConfig()
	{
		return m_config;
	}

	/// <summary>
	/// Does nothing while no config is set. Otherwise it tears down the current figure and
	/// instantiates every part again.
	/// </summary>
	public void BuildFromConfig()
	{
		if (m_config == null)
		{
			return;
		}
		// Only Body, Prop and Head are destroyed by hand, because every other part is parented
		// under the head and goes with it.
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
		// Eyes and mouth are not meshes but material slots on the head, so they are handed to the
		// head part instead of being added as parts.
		Dictionary<BobbleheadComponentType, BobbleheadComponent> dictionary = new Dictionary<BobbleheadComponentType, BobbleheadComponent>();
		dictionary.Add(BobbleheadComponentType.EyeLeft, m_config.m_eyeLeft);
		dictionary.Add(BobbleheadComponentType.EyeRight, m_config.m_eyeRight);
		dictionary.Add(BobbleheadComponentType.Mouth, m_config.m_mouth);
		bobbleheadPart = AddPart(m_bodyRoot, m_config.m_body, null, BobbleheadComponentType.Body);
		bobbleheadPart = AddPart(m_headRoot, m_config.m_head, dictionary, BobbleheadComponentType.Head);
		// Face parts hang off the head part's transform, so AddPart can find the head's locators
		// for them. If the head fails to load, bobbleheadPart is null and this line throws.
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
	/// Loads a part prefab, parents it under the locator the parent part declares for this type,
	/// and registers it in m_parts. Returns null when the component or prefab is missing. A second
	/// part of the same type makes m_parts.Add throw.
	/// </summary>
	private BobbleheadPart AddPart(Transform parentPart, BobbleheadComponent comp, Dictionary<BobbleheadComponentType, BobbleheadComponent> materialComponents, BobbleheadComponentType type)
	{
		if (comp == null)
		{
			Debug.Log("component doens't exist for type: " + type);
			return null;
		}
		string partname = comp.m_partname;
		string bundlename = "bobbleheadpart";
		GameObject gameObject = AssetBundleManager.LoadAsset<GameObject>(partname, bundlename);
		if (gameObject != null)
		{
			Transform parent = parentPart;
			// When the parent is a part, any earlier link for this type is removed first, so the
			// later Add does not throw on a duplicate key.
			BobbleheadPart component = parentPart.GetComponent<BobbleheadPart>();
			if (component != null)
			{
				if (component.m_locators.ContainsKey(type))
				{
					parent = component.m_locators[type].locator;
				}
				if (component.m_connectedParts.ContainsKey(type))
				{
					component.m_connectedParts.Remove(type);
				}
			}
			BobbleheadPart component2 = Object.Instantiate(gameObject, parent).GetComponent<BobbleheadPart>();
			component2.m_ownerObject = this;
			component2.m_parentPart = parentPart.GetComponent<BobbleheadPart>();
			if (component != null)
			{
				component.m_connectedParts.Add(type, component2);
			}
			component2.m_component = comp;
			if (materialComponents != null)
			{
				foreach (KeyValuePair<BobbleheadComponentType, BobbleheadComponent> materialComponent in materialComponents)
				{
					if (component2.m_materialIndexes.ContainsKey(materialComponent.Key))
					{
						// Each material is instantiated, so colour and texture edits affect only
						// this figure and not the shared bundle asset.
						component2.m_materialComponents.Add(materialComponent.Key, materialComponent.Value);
						string partname2 = materialComponent.Value.m_partname;
						string bundlename2 = "bobbleheadpart";
						Material material = Object.Instantiate(AssetBundleManager.LoadAsset<Material>(partname2, bundlename2));
						BobbleheadPart.BobbleheadMaterialPartLimts bobbleheadMaterialPartLimts = component2.m_materialIndexes[materialComponent.Key];
						// Renderer.materials returns a copy, so the array is edited and then
						// assigned back. Writing into the returned array alone would change
						// nothing.
						Material[] materials = bobbleheadMaterialPartLimts.materialOwner.materials;
						materials[bobbleheadMaterialPartLimts.materialIndex] = material;
						bobbleheadMaterialPartLimts.materialOwner.materials = materials;
						component2.m_materials.Add(materialComponent.Key, material);
					}
				}
			}
			// Transform first, then texture placement, then colours; each step reads what the part
			// holds by now.
			component2.UpdatePositionRotationScale();
			component2.UpdateMaterialParts();
			component2.UpdateColors();
			if (type == BobbleheadComponentType.Head)
			{
				// The head root is moved to the head's own Head locator, so the head sits on its
				// attachment point.
				PlaceHeadRoot(component2);
			}
			m_parts.Add(type, component2);
			return component2;
		}
		return null;
	}

	/// <summary>
	/// Swaps one component in place. Eyes and mouth only replace a head material. Other types
	/// rebuild the part and move its children and materials onto the new instance.
	/// </summary>
	public void UpdatePart(BobbleheadComponentType type, BobbleheadComponent comp)
	{
		if (type == BobbleheadComponentType.EyeLeft || type == BobbleheadComponentType.EyeRight || type == BobbleheadComponentType.Mouth)
		{
			BobbleheadPart bobbleheadPart = (m_parts.ContainsKey(BobbleheadComponentType.Head) ? m_parts[BobbleheadComponentType.Head] : null);
			if (bobbleheadPart != null)
			{
				// The material is rebuilt only when the component actually changed; colours and
				// texture placement are refreshed either way.
				if (bobbleheadPart.m_materialComponents.ContainsKey(type) && bobbleheadPart.m_materialComponents[type] != comp)
				{
					bobbleheadPart.m_materialComponents[type] = comp;
					string partname = comp.m_partname;
					string bundlename = "bobbleheadpart";
					Material material = Object.Instantiate(AssetBundleManager.LoadAsset<Material>(partname, bundlename));
					BobbleheadPart.BobbleheadMaterialPartLimts bobbleheadMaterialPartLimts = bobbleheadPart.m_materialIndexes[type];
					Material[] materials = bobbleheadMaterialPartLimts.materialOwner.materials;
					materials[bobbleheadMaterialPartLimts.materialIndex] = material;
					bobbleheadMaterialPartLimts.materialOwner.materials = materials;
					if (bobbleheadPart.m_materials.ContainsKey(type) && bobbleheadPart.m_materials[type] != null)
					{
						// The old instanced material is destroyed, so repeated swaps do not pile
						// up copies.
						Object.Destroy(bobbleheadPart.m_materials[type]);
						bobbleheadPart.m_materials[type] = material;
					}
					else
					{
						bobbleheadPart.m_materials.Add(type, material);
					}
				}
				bobbleheadPart.UpdateMaterialParts();
				bobbleheadPart.UpdateColors();
			}
		}
		else
		{
			if (!m_parts.ContainsKey(type))
			{
				return;
			}
			BobbleheadPart bobbleheadPart2 = m_parts[type];
			if (bobbleheadPart2.m_component != comp)
			{
				// Copies are taken because the originals belong to the part destroyed below.
				Dictionary<BobbleheadComponentType, BobbleheadPart> dictionary = Helpers.CopyDictionary(bobbleheadPart2.m_connectedParts);
				Dictionary<BobbleheadComponentType, BobbleheadComponent> dictionary2 = Helpers.CopyDictionary(bobbleheadPart2.m_materialComponents);
				Dictionary<BobbleheadComponentType, Material> dictionary3 = Helpers.CopyDictionary(bobbleheadPart2.m_materials);
				foreach (BobbleheadPart value2 in dictionary.Values)
				{
					if ((bool)value2)
					{
						// Children are detached first, so Object.Destroy on the old part does not
						// take them with it.
						value2.transform.SetParent(null);
					}
				}
				Transform parent = bobbleheadPart2.transform.parent;
				BobbleheadPart parentPart = bobbleheadPart2.m_parentPart;
				if ((bool)parentPart && parentPart.m_connectedParts.ContainsKey(type))
				{
					parentPart.m_connectedParts.Remove(type);
				}
				Object.Destroy(bobbleheadPart2.gameObject);
				string partname2 = comp.m_partname;
				string bundlename2 = "bobbleheadpart";
				GameObject gameObject = AssetBundleManager.LoadAsset<GameObject>(partname2, bundlename2);
				if ((bool)gameObject)
				{
					GameObject gameObject2 = Object.Instantiate(gameObject, parent);
					if ((bool)gameObject2)
					{
						bobbleheadPart2 = gameObject2.GetComponent<BobbleheadPart>();
						m_parts[type] = bobbleheadPart2;
						bobbleheadPart2.m_component = comp;
						bobbleheadPart2.m_connectedParts.Clear();
						bobbleheadPart2.m_materials.Clear();
						bobbleheadPart2.m_materialComponents = Helpers.CopyDictionary(dictionary2);
						bobbleheadPart2.m_ownerObject = this;
						bobbleheadPart2.m_parentPart = parentPart;
						if ((bool)bobbleheadPart2.m_parentPart)
						{
							bobbleheadPart2.m_parentPart.m_connectedParts.Add(type, bobbleheadPart2);
						}
						foreach (KeyValuePair<BobbleheadComponentType, BobbleheadPart> item in dictionary)
						{
							if (!(item.Value == null))
							{
								if (bobbleheadPart2.m_locators.ContainsKey(item.Key))
								{
									// A child is kept only if the new part has a locator for its
									// type; otherwise it is destroyed, since it would have no
									// place to attach.
									item.Value.transform.SetParent(bobbleheadPart2.m_locators[item.Key].locator);
									bobbleheadPart2.m_connectedParts.Add(item.Key, item.Value);
									item.Value.m_parentPart = bobbleheadPart2;
									item.Value.UpdatePositionRotationScale();
								}
								else
								{
									Object.Destroy(item.Value.gameObject);
									m_parts.Remove(item.Key);
								}
							}
						}
						foreach (KeyValuePair<BobbleheadComponentType, Material> item2 in dictionary3)
						{
							if (!(item2.Value == null))
							{
								if (bobbleheadPart2.m_materialIndexes.ContainsKey(item2.Key))
								{
									_ = bobbleheadPart2.m_materialIndexes[item2.Key].materialIndex;
									Material[] materials2 = bobbleheadPart2.m_materialIndexes[item2.Key].materialOwner.materials;
									materials2[bobbleheadPart2.m_materialIndexes[item2.Key].materialIndex] = item2.Value;
									bobbleheadPart2.m_materialIndexes[item2.Key].materialOwner.materials = materials2;
									bobbleheadPart2.m_materials.Add(item2.Key, item2.Value);
								}
								else
								{
									// Materials the new part has no slot for are destroyed, not
									// leaked.
									Object.Destroy(item2.Value);
								}
							}
						}
					}
				}
			}
			bobbleheadPart2.UpdatePositionRotationScale();
			bobbleheadPart2.UpdateMaterialParts();
			bobbleheadPart2.UpdateColors();
			if (type == BobbleheadComponentType.Head)
			{
				PlaceHeadRoot(bobbleheadPart2);
			}
		}
	}

	public void UpdateColor(BobbleheadColorID id, Color color)
	{
		BobbleheadMaterial material = BobbleheadHelper.GetMaterial(m_config, id);
		// Channels are stored as 0–255 integers with truncation. For example, r = 0.5 gives 127.
		material.m_r = (int)(color.r * 255f);
		material.m_g = (int)(color.g * 255f);
		material.m_b = (int)(color.b * 255f);
		UpdateColors();
	}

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

	public Vector3 GetBodyScale()
	{
		if (m_parts.ContainsKey(BobbleheadComponentType.Body))
		{
			return m_parts[BobbleheadComponentType.Body].transform.localScale;
		}
		return Vector3.one;
	}
}
