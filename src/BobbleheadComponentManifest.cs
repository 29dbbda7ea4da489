/*
 * Holds the names of every available bobblehead part, one string list per category, and is read
 * from and written to XML through XmlSerializer with a wrapper element per category and one child
 * element per name. GetManifestForType and AddToManifestForType route each BobbleheadComponentType
 * to the same list, so the left and right variants of eyes, eyebrows and ears share a single list.
 * Callers of GetManifestForType get the live list back, so anything they add or remove changes the
 * manifest itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


[XmlRoot("BobbleheadComponentManifest")]
	public class BobbleheadComponentManifest
	{
		/// <summary>
		/// Each list starts out empty, so a category missing from the XML deserializes to an empty
		/// list rather than null.
		/// </summary>
		[XmlArray("Bodies")]
		[XmlArrayItem("Body")]
		public List<string> m_bodies = new List<string>();

		[XmlArray("Heads")]
		[XmlArrayItem("Head")]
		public List<string> m_heads = new List<string>();

		[XmlArray("Hair")]
		[XmlArrayItem("Hair")]
		public List<string> m_hair = new List<string>();

		[XmlArray("Hats")]
		[XmlArrayItem("Hat")]
		public List<string> m_hats = new List<string>();

		[XmlArray("FacialHair")]
		[XmlArrayItem("FacialHair")]
		public List<string> m_facialHair = new List<string>();

		[XmlArray("Mouths")]
		[XmlArrayItem("Mouth")]
		public List<string> m_mouths = new List<string>();

		[XmlArray("Noses")]
		[XmlArrayItem("Nose")]
		public List<string> m_noses = new List<string>();

		[XmlArray("Eyes")]
		[XmlArrayItem("Eye")]
		public List<string> m_eyes = new List<string>();

		[XmlArray("Glasses")]
		[XmlArrayItem("Glasses")]
		public List<string> m_glasses = new List<string>();

		[XmlArray("Eyebrows")]
		[XmlArrayItem("Eyebrow")]
		public List<string> m_eyebrows = new List<string>();

		[XmlArray("Ears")]
		[XmlArrayItem("Ear")]
		public List<string> m_ears = new List<string>();

        [XmlArray("Props")]
        [XmlArrayItem("Prop")]
        public List<string> m_props = new List<string>();

        [XmlArray("Textures")]
		[XmlArrayItem("Texture")]
		public List<string> m_textures = new List<string>();

		/// <summary>
		/// Returns the list itself, not a copy, so for example EyeLeft and EyeRight both return
		/// m_eyes. Any type without a case here gets null, so callers must check the result before
		/// iterating it.
		/// </summary>
		public List<string> GetManifestForType(BobbleheadComponentType type)
		{
			switch (type)
			{
				case BobbleheadComponentType.Body:
					return m_bodies;
				case BobbleheadComponentType.Head:
					return m_heads;
				case BobbleheadComponentType.HairStyle:
					return m_hair;
				case BobbleheadComponentType.Hat:
					return m_hats;
				case BobbleheadComponentType.FacialHair:
					return m_facialHair;
				case BobbleheadComponentType.Mouth:
					return m_mouths;
				case BobbleheadComponentType.Nose:
					return m_noses;
				case BobbleheadComponentType.EyeLeft:
				case BobbleheadComponentType.EyeRight:
					return m_eyes;
				case BobbleheadComponentType.Glasses:
					return m_glasses;
				case BobbleheadComponentType.EyeBrowLeft:
				case BobbleheadComponentType.EyeBrowRight:
					return m_eyebrows;
				case BobbleheadComponentType.EarLeft:
				case BobbleheadComponentType.EarRight:
					return m_ears;
                case BobbleheadComponentType.Prop:
                    return m_props;
                case BobbleheadComponentType.Texture:
					return m_textures;
			}
			return null;
		}

		/// <summary>
		/// Appends without checking for duplicates, so a name added twice appears twice, and a type
		/// with no case here is ignored silently. Its cases must stay in step with
		/// GetManifestForType so that a name added under a type is found again under that type.
		/// </summary>
		public void AddToManifestForType(BobbleheadComponentType type, string name)
		{
			switch (type)
			{
				case BobbleheadComponentType.Body:
					m_bodies.Add(name);
					break;
				case BobbleheadComponentType.Head:
					m_heads.Add(name);
					break;
				case BobbleheadComponentType.HairStyle:
					m_hair.Add(name);
					break;
				case BobbleheadComponentType.Hat:
					m_hats.Add(name);
					break;
				case BobbleheadComponentType.FacialHair:
					m_facialHair.Add(name);
					break;
				case BobbleheadComponentType.Mouth:
					m_mouths.Add(name);
					break;
				case BobbleheadComponentType.Nose:
					m_noses.Add(name);
					break;
				case BobbleheadComponentType.EyeLeft:
				case BobbleheadComponentType.EyeRight:
					m_eyes.Add(name);
					break;
				case BobbleheadComponentType.Glasses:
					m_glasses.Add(name);
					break;
				case BobbleheadComponentType.EyeBrowLeft:
				case BobbleheadComponentType.EyeBrowRight:
					m_eyebrows.Add(name);
					break;
				case BobbleheadComponentType.EarLeft:
				case BobbleheadComponentType.EarRight:
					m_ears.Add(name);
					break;
                case BobbleheadComponentType.Prop:
                    m_props.Add(name);
                    break;
                case BobbleheadComponentType.Texture:
					m_textures.Add(name);
					break;	
			}
		}

	}
