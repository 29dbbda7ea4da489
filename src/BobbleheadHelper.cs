/*
 * Static helpers that connect saved bobblehead configurations to the objects in the scene.
 * SaveBobblehead reads each live part's transform and material offsets back into a copy of the
 * object's config, normalises them by locator limits, and writes that copy as XML.
 * GetOrBuildBobblehead goes the other way: it instantiates a template driven by a custom config,
 * or a per-candidate prefab, and can seat it on a party platform. GetComponent maps a part type to
 * its config slot for both the transform and material passes, while CopyConfig, CopyComponent and
 * CopyMaterial make deep copies that keep null slots null.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;


public static class BobbleheadHelper
{
	/// <summary>
	/// Does nothing if either argument is null. The PNG goes to Candidates/&lt;internal
	/// name&gt;.png inside the user data directory, and File.WriteAllBytes replaces any earlier
	/// thumbnail of the same name.
	/// </summary>
	public static void SaveBobbleheadThumbnail(BobbleheadConfig config, Texture2D texture)
	{
		if (config == null || texture == null)
		{
			return;
		}

		byte[] bytes = texture.EncodeToPNG();

		// Create the Candidates directory if it does not already exist
		string directory = Helpers.GetUserDataDir("/Candidates");
		if (!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}

		directory = directory + "/" + config.m_internalName + ".png";
		File.WriteAllBytes(directory, bytes);
	}
	
	/// <summary>
	/// Only EarLeft and EyeBrowLeft are mirrored; EyeLeft and every other type return false.
	/// </summary>
	public static bool ShouldMirrorPartType(BobbleheadComponentType type)
	{
		if (type == BobbleheadComponentType.EarLeft || type == BobbleheadComponentType.EyeBrowLeft)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Left and right variants map to one shared tag. Hat, Texture and any other type without a
	/// case get the empty string.
	/// </summary>
	public static string GetTagForPartType(BobbleheadComponentType type)
	{
		switch (type)
		{
			case BobbleheadComponentType.Body:
				return "bobblehead_body";
			case BobbleheadComponentType.Head:
				return "bobblehead_head";
			case BobbleheadComponentType.Nose:
				return "bobblehead_nose";
			case BobbleheadComponentType.EarLeft:
			case BobbleheadComponentType.EarRight:
				return "bobblehead_ear";
			case BobbleheadComponentType.EyeLeft:
			case BobbleheadComponentType.EyeRight:
				return "bobblehead_eye";
			case BobbleheadComponentType.Mouth:
				return "bobblehead_mouth";
			case BobbleheadComponentType.Glasses:
				return "bobblehead_glasses";
			case BobbleheadComponentType.HairStyle:
				return "bobblehead_hairstyle";
			case BobbleheadComponentType.EyeBrowLeft:
			case BobbleheadComponentType.EyeBrowRight:
				return "bobblehead_eyebrow";
			case BobbleheadComponentType.FacialHair:
				return "bobblehead_facialhair";
			case BobbleheadComponentType.Prop:
				return "bobblehead_prop";
		}

		return "";
	}

	/// <summary>
	/// Returns false only for a null bobblehead; otherwise it writes the file and returns true. It
	/// works on a copy from CopyConfig, so the normalisation below never alters the object's own
	/// config.
	/// </summary>
	public static bool SaveBobblehead(BobbleheadObject bobblehead, string filePath)
	{
  	if (bobblehead == null)
  	{
			return false;
		}

	  BobbleheadConfig config = BobbleheadHelper.CopyConfig(bobblehead.GetConfig());
    // A part whose config slot is null is skipped for transforms, because GetComponent returns the
    // slot as stored and CopyConfig keeps null slots null.
    foreach (var item in bobblehead.m_parts)
	  {
		  if (item.Value != null)
		  {
			  BobbleheadComponent loadComponent =  BobbleheadHelper.GetComponent(config, item.Key);
			  if (loadComponent != null)
			  {
				  Dictionary<BobbleheadComponentType, BobbleheadPart.BobbleheadLocatorLimits> limitHandler;
				  // A part attached to another part takes its limits from that parent's locators;
				  // a top-level part uses the bobblehead's own.
				  if (item.Value.m_parentPart != null)
				  {
					  limitHandler = item.Value.m_parentPart.m_locators;
				  }
				  else
				  {
					  limitHandler = bobblehead.m_locators;
				  }
				  if (limitHandler != null)
				  {
					  Transform partTransform = item.Value.transform;
					  Vector3 position = partTransform.localPosition;
					  Vector3 rotation = partTransform.localEulerAngles;
					  Vector3 scale = partTransform.localScale;
					  scale = scale / 1f;
					  // Girth and height are stored relative to size, so localScale (2, 3, 4)
					  // saves girth 0.5, height 0.75 and size 4. A zero z scale makes these
					  // divisions infinite or NaN.
					  scale.x = scale.x / scale.z;
					  scale.y = scale.y / scale.z;

					  // With no limits entry for this part type, the raw local position and Euler
					  // angles are stored unchanged.
					  var limits = (limitHandler.ContainsKey(item.Key) ? limitHandler[item.Key] : null);

					  // Left/right, up/down and the three angles are divided by their ranges,
					  // while in/out is multiplied by its range. For example, an x position of 0.2
					  // with leftRightRange 0.4 is saved as 0.5.
					  if (limits != null)
					  {
						  position.x /= limits.leftRightRange;
						  position.y /= limits.upDownRange;
						  position.z *= limits.inOutRange;
						  rotation.x /= limits.yawRange;
						  rotation.y /= limits.pitchRange;
						  rotation.z /= limits.rollRange;
					  }

					  // A negative x scale marks the part as flipped; the sign also stays in
					  // girth, since girth is x / z.
					  loadComponent.m_flipped = (Mathf.Sign(scale.x) < 0f ? 1 : 0);
					  loadComponent.m_leftRight = position.x;
					  loadComponent.m_upDown = position.y;
					  loadComponent.m_inOut = position.z;
					  loadComponent.m_girth = scale.x;
					  loadComponent.m_height = scale.y;
					  loadComponent.m_size = scale.z;
					  loadComponent.m_yaw = rotation.x;
					  loadComponent.m_pitch = rotation.y;
					  loadComponent.m_roll = rotation.z;
				  }
			  }
			  // Each material entry is keyed by a part type. Its texture offset and tiling go into
			  // that slot's left/right, up/down, girth and height fields, with size forced to 1.
			  // These fields are shared with the transform values, so whichever is written last
			  // for a slot is what gets saved.
			  foreach (var materialItem in item.Value.m_materials)
			  {
				  // Find material configuration
				  BobbleheadComponent material = GetComponent(config, materialItem.Key);
				  if (material != null && materialItem.Value != null && material != null)
				  {
					  Material currentMat = materialItem.Value;
					  material.m_leftRight = currentMat.mainTextureOffset.x;
					  material.m_upDown = currentMat.mainTextureOffset.y;
					  material.m_girth = currentMat.mainTextureScale.x;
					  material.m_height = currentMat.mainTextureScale.y;
					  material.m_size = 1;
				  }
			  }
		  }
	  }

	  // Each left ear, eye and eyebrow is replaced by a copy of its right counterpart. The saved
	  // file therefore has matching left and right values, and the left parts' own transforms are
	  // not kept.
	  config.m_earLeft = CopyComponent(config.m_earRight);
	  config.m_eyeLeft = CopyComponent(config.m_eyeRight);
	  config.m_eyeBrowLeft = CopyComponent(config.m_eyeBrowRight);



	  XMLSaver.SaveXML<BobbleheadConfig>(filePath, config);

		return true;
	}

	/// <summary>
	/// A custom candidate whose config DataManager finds gets the shared TemplateBobblehead prefab,
	/// configured through SetConfig. Otherwise, or if the template fails to load, the candidate's
	/// own &lt;lastName&gt;_Bobblehead prefab is tried, then Temp_Bobblehead. Without a platform
	/// request it returns null when nothing loads.
	/// </summary>
	public static GameObject GetOrBuildBobblehead(CCandidateInfo candidate, Transform parent, PartyCategories platformParty = PartyCategories.PARTY_INVALID)
	{
		GameObject bobblehead = null;
    BobbleheadConfig customConfig = candidate.m_isCustom ? DataManager.GetBobbleheadConfig(candidate.m_configName) : null;
		bool isNoTemplate = true;

    if (customConfig != null)
		{
			GameObject template = AssetBundleManager.LoadAsset<GameObject>("TemplateBobblehead", "candidates");
			if (template != null)
			{
				bobblehead = GameObject.Instantiate<GameObject>(template, parent);
				BobbleheadObject behavior = bobblehead.GetComponent<BobbleheadObject>();
				if (behavior != null)
				{
					behavior.SetConfig(customConfig);
				}

				// Set even when the instance has no BobbleheadObject, so the fallback prefabs are
				// tried only when the template itself failed to load.
				isNoTemplate = false;
			}
		}

		if (isNoTemplate)
		{
			string assetName = candidate.m_lastName + "_Bobblehead";
			string bundleName = "candidates";
			Object assetBundle = AssetBundleManager.LoadAsset(assetName, bundleName);

      // If that fails, try to load the default bobblehead
      if (assetBundle == null)
      {
        assetBundle = AssetBundleManager.LoadAsset("Temp_Bobblehead", bundleName);
      }

      // If we found something to load, spawn it
      if (assetBundle != null)
			{
        bobblehead = GameObject.Instantiate<GameObject>((GameObject) assetBundle, parent);
			}
		}
		// Any party other than PARTY_BLUE, once it is not PARTY_INVALID, gets the red platform.
		if (platformParty != PartyCategories.PARTY_INVALID)
		{
			string blubundleName = "candidates";
			Object assetBundle = null;

			if (platformParty == PartyCategories.PARTY_BLUE)
			{
				assetBundle = AssetBundleManager.LoadAsset("BobbleheadPlatform_Blue", blubundleName);
			}
			else
			{
				assetBundle = AssetBundleManager.LoadAsset("BobbleheadPlatform_Red", blubundleName);
			}

			if (assetBundle != null)
			{
				GameObject platformBobblehead = GameObject.Instantiate<GameObject>((GameObject)assetBundle, parent);
				
				// The bobblehead is moved under the platform and raised 0.056 units. The platform
				// root is what the caller receives, so destroying it removes both.
				bobblehead.gameObject.transform.SetParent(platformBobblehead.transform);
				bobblehead.gameObject.transform.localPosition = new Vector3(0, 0.056f,0);


				bobblehead = platformBobblehead;
			}
		}

    return bobblehead;
  }

	/// <summary>
	/// Returns the slot object itself, not a copy, so SaveBobblehead writes straight into the
	/// config. A null config, Hat, Texture and any other type without a case all give null.
	/// </summary>
	public static BobbleheadComponent GetComponent(BobbleheadConfig config, BobbleheadComponentType type)
	{
	  if (config == null)
	  {
        return null;
	  }

		switch (type)
		{
			case BobbleheadComponentType.Body:
				return config.m_body;
			case BobbleheadComponentType.Head:
				return config.m_head;
			case BobbleheadComponentType.Nose:
				return config.m_nose;
			case BobbleheadComponentType.EarLeft:
				return config.m_earLeft;
			case BobbleheadComponentType.EarRight:
				return config.m_earRight;
			case BobbleheadComponentType.EyeLeft:
				return config.m_eyeLeft;
			case BobbleheadComponentType.EyeRight:
				return config.m_eyeRight;
			case BobbleheadComponentType.Mouth:
				return config.m_mouth;
			case BobbleheadComponentType.Glasses:
				return config.m_glasses;
			case BobbleheadComponentType.HairStyle:
				return config.m_hairStyle;
			case BobbleheadComponentType.EyeBrowLeft:
				return config.m_eyeBrowLeft;
			case BobbleheadComponentType.EyeBrowRight:
				return config.m_eyeBrowRight;
			case BobbleheadComponentType.FacialHair:
				return config.m_facialHair;
			case BobbleheadComponentType.Prop:
				return config.m_prop;
			default:
				return null;
		}
	}

	/// <summary>
	/// A linear scan that returns the first material whose group matches, or null if none does;
	/// config.m_materials must be non-null.
	/// </summary>
	public static BobbleheadMaterial GetMaterial(BobbleheadConfig config, BobbleheadColorID colorID)
	{
		if (config == null)
		{
			return null;
		}

		foreach (BobbleheadMaterial material in config.m_materials)
		{
			if (material.m_group == colorID)
			{
				return material;
			}
		}

		return null;
	}

	/// <summary>
	/// m_isTemplate and m_filePath are never copied.
	/// </summary>
	public static BobbleheadConfig CopyConfig(BobbleheadConfig config)
	{
		// Requires a non-null config with a non-null materials array and internal name. Unlike
		// BobbleheadConfig.Copy, null component slots stay null here, which lets SaveBobblehead
		// skip missing parts.
		BobbleheadConfig result = new BobbleheadConfig();
		result.m_bearded = config.m_bearded;
		result.m_sex = config.m_sex;
		result.m_internalName = string.Copy(config.m_internalName);
		result.m_body = BobbleheadHelper.CopyComponent(config.m_body);
		result.m_head = BobbleheadHelper.CopyComponent(config.m_head);
		result.m_nose = BobbleheadHelper.CopyComponent(config.m_nose);
		result.m_earLeft = BobbleheadHelper.CopyComponent(config.m_earLeft);
		result.m_earRight = BobbleheadHelper.CopyComponent(config.m_earRight);
		result.m_eyeLeft = BobbleheadHelper.CopyComponent(config.m_eyeLeft);
		result.m_eyeRight = BobbleheadHelper.CopyComponent(config.m_eyeRight);
		result.m_mouth = BobbleheadHelper.CopyComponent(config.m_mouth);
		result.m_glasses = BobbleheadHelper.CopyComponent(config.m_glasses);
		result.m_hairStyle = BobbleheadHelper.CopyComponent(config.m_hairStyle);
		result.m_eyeBrowLeft = BobbleheadHelper.CopyComponent(config.m_eyeBrowLeft);
		result.m_eyeBrowRight = BobbleheadHelper.CopyComponent(config.m_eyeBrowRight);
		result.m_facialHair = BobbleheadHelper.CopyComponent(config.m_facialHair);
		result.m_prop = BobbleheadHelper.CopyComponent(config.m_prop);
		result.m_hat = BobbleheadHelper.CopyComponent(config.m_hat);

		result.m_materials = new BobbleheadMaterial[config.m_materials.Length];
		for (int i = 0; i < config.m_materials.Length; i++)
		{
			result.m_materials[i] = CopyMaterial(config.m_materials[i]);
		}

		return result;
	}

	/// <summary>
	/// Returns null for null, so missing slots stay missing; a null part name stays null instead of
	/// reaching string.Copy, which would throw.
	/// </summary>
	private static BobbleheadComponent CopyComponent(BobbleheadComponent component)
	{
		if (component == null)
		{
			return null;
		}
		BobbleheadComponent result = new BobbleheadComponent();
		result.m_partname = component.m_partname == null ? null : string.Copy(component.m_partname);
		result.m_flipped = component.m_flipped;
		result.m_leftRight = component.m_leftRight;
		result.m_upDown = component.m_upDown;
		result.m_inOut = component.m_inOut;
		result.m_girth = component.m_girth;
		result.m_height = component.m_height;
		result.m_size = component.m_size;
		result.m_yaw = component.m_yaw;
		result.m_pitch = component.m_pitch;
		result.m_roll = component.m_roll;
		return result;
	}

	/// <summary>
	/// There is no null check, so every entry in the source materials array must be non-null.
	/// </summary>
	private static BobbleheadMaterial CopyMaterial(BobbleheadMaterial material)
	{
		BobbleheadMaterial result = new BobbleheadMaterial();
		result.m_r = material.m_r;
		result.m_g = material.m_g;
		result.m_b = material.m_b;
		result.m_texture = material.m_texture;
		result.m_group = material.m_group;
		return result;
	}
}
