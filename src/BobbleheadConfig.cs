/*
 * Describes one candidate's bobblehead as an XML document rooted at CandidateConfig. It holds
 * identity fields, one BobbleheadComponent per face or body slot carrying a part name plus
 * placement, scale and rotation values, and a set of colour materials. BobbleheadConfig.Copy
 * builds a deep copy by allocating fresh components and materials and calling their own Copy
 * methods, so the copy shares no mutable objects with its source. BobbleheadMaterial also turns
 * its 0–255 channel values into a Unity Color.
 */
using UnityEngine;
using System.Xml.Serialization;


[XmlRoot("CandidateConfig")]
	public class BobbleheadConfig
	{
		[XmlAttribute("InternalName")]
		public string m_internalName;
		[XmlElement("IsTemplate")]
		public bool m_isTemplate;
		[XmlElement("Sex")]
		public string m_sex;
		[XmlElement("Bearded")]
		public int m_bearded;

		[XmlElement("Body")]
		public BobbleheadComponent m_body;
		[XmlElement("Head")]
		public BobbleheadComponent m_head;
		[XmlElement("Nose")]
		public BobbleheadComponent m_nose;
		[XmlElement("EarLeft")]
		public BobbleheadComponent m_earLeft;
		[XmlElement("EarRight")]
		public BobbleheadComponent m_earRight;
		[XmlElement("EyeLeft")]
		public BobbleheadComponent m_eyeLeft;
		[XmlElement("EyeRight")]
		public BobbleheadComponent m_eyeRight;
		[XmlElement("Mouth")]
		public BobbleheadComponent m_mouth;
		[XmlElement("Glasses")]
		public BobbleheadComponent m_glasses;
		[XmlElement("HairStyle")]
		public BobbleheadComponent m_hairStyle;
		[XmlElement("EyeBrowLeft")]
		public BobbleheadComponent m_eyeBrowLeft;
		[XmlElement("EyeBrowRight")]
		public BobbleheadComponent m_eyeBrowRight;
		[XmlElement("FacialHair")]
		public BobbleheadComponent m_facialHair;
		[XmlElement("Hat")]
		public BobbleheadComponent m_hat;
		[XmlElement("Prop")]
		public BobbleheadComponent m_prop;

		/// <summary>
		/// Written as repeated Material elements directly under the root, with no wrapper element.
		/// </summary>
		[XmlElement("Material")]
		public BobbleheadMaterial[] m_materials;

		/// <summary>
		/// Kept out of the XML, so it is only ever set outside serialization; Copy still carries it
		/// across.
		/// </summary>
		[XmlIgnore]
		public string m_filePath;

		/// <summary>
		/// Every slot is replaced by a new component before copying, and BobbleheadComponent.Copy
		/// returns early on a null source, so a slot that is null in toCopy becomes a default
		/// component here rather than null. string.Copy throws on null, so toCopy must have a
		/// non-null internal name and sex, and its m_materials array must be non-null too.
		/// </summary>
		public void Copy(BobbleheadConfig toCopy)
		{
			m_body = new BobbleheadComponent();
			m_head = new BobbleheadComponent();
			m_nose = new BobbleheadComponent();
			m_earLeft = new BobbleheadComponent();
			m_earRight = new BobbleheadComponent();
			m_eyeLeft = new BobbleheadComponent();
			m_eyeRight = new BobbleheadComponent();
			m_mouth = new BobbleheadComponent();
			m_glasses = new BobbleheadComponent();
			m_hairStyle = new BobbleheadComponent();
			m_eyeBrowLeft = new BobbleheadComponent();
			m_eyeBrowRight = new BobbleheadComponent();
			m_facialHair = new BobbleheadComponent();
			m_hat = new BobbleheadComponent();
			m_prop = new BobbleheadComponent();

			m_internalName = string.Copy(toCopy.m_internalName);
			m_sex = string.Copy(toCopy.m_sex);
			m_isTemplate = toCopy.m_isTemplate;
			m_bearded = toCopy.m_bearded;

			m_body.Copy(toCopy.m_body);
			m_head.Copy(toCopy.m_head);
			m_nose.Copy(toCopy.m_nose);
			m_earLeft.Copy(toCopy.m_earLeft);
			m_earRight.Copy(toCopy.m_earRight);
			m_eyeLeft.Copy(toCopy.m_eyeLeft);
			m_eyeRight.Copy(toCopy.m_eyeRight);
			m_mouth.Copy(toCopy.m_mouth);
			m_glasses.Copy(toCopy.m_glasses);
			m_hairStyle.Copy(toCopy.m_hairStyle);
			m_eyeBrowLeft.Copy(toCopy.m_eyeBrowLeft);
			m_eyeBrowRight.Copy(toCopy.m_eyeBrowRight);
			m_facialHair.Copy(toCopy.m_facialHair);
			m_hat.Copy(toCopy.m_hat);
			m_prop.Copy(toCopy.m_prop);

			// A null or empty source path is stored as the empty string, so m_filePath is never
			// null after Copy.
			if (!string.IsNullOrEmpty(toCopy.m_filePath))
			{
				m_filePath = string.Copy(toCopy.m_filePath);
			}
			else
			{
				m_filePath = "";
			}

			// Each material is copied into a new object, so editing colours on the copy leaves the
			// source untouched.
			m_materials = new BobbleheadMaterial[toCopy.m_materials.Length];
			for (uint i = 0; i < toCopy.m_materials.Length; i++)
		  {
		    m_materials[i] = new BobbleheadMaterial();
		    m_materials[i].Copy(toCopy.m_materials[i]);
		  }
    }
	}

	/// <summary>
	/// One slot of a bobblehead: the part name is the element text and the numeric settings are
	/// written as attributes of the slot's element.
	/// </summary>
	public class BobbleheadComponent
	{
		[XmlAttribute("Size")]
		public float m_size;
		[XmlAttribute("Girth")]
		public float m_girth;
		[XmlAttribute("Height")]
		public float m_height;
		[XmlAttribute("LeftRight")]
		public float m_leftRight;
		[XmlAttribute("UpDown")]
		public float m_upDown;
		[XmlAttribute("InOut")]
		public float m_inOut;
		[XmlAttribute("Flipped")]
		public int m_flipped;
		[XmlAttribute("Yaw")]
		public float m_yaw;
		[XmlAttribute("Pitch")]
		public float m_pitch;
		[XmlAttribute("Roll")]
		public float m_roll;

		[XmlText]
		public string m_partname;

		public void Copy(BobbleheadComponent toCopy)
		{
			if (toCopy == null)
			{
				return;
			}

			m_size = toCopy.m_size;
			m_girth = toCopy.m_girth;
			m_height = toCopy.m_height;
			m_leftRight = toCopy.m_leftRight;
			m_upDown = toCopy.m_upDown;
			m_inOut = toCopy.m_inOut;
			m_flipped = toCopy.m_flipped;
			m_yaw = toCopy.m_yaw;
			m_pitch = toCopy.m_pitch;
			m_roll = toCopy.m_roll;

			// A null or empty source name leaves this component's existing name in place instead
			// of clearing it.
			if (!string.IsNullOrEmpty(toCopy.m_partname))
			{
				m_partname = string.Copy(toCopy.m_partname);
			}
		}
	}

	public class BobbleheadMaterial
	{
		[XmlAttribute("R")]
		public int m_r;
		[XmlAttribute("G")]
		public int m_g;
		[XmlAttribute("B")]
		public int m_b;
		[XmlAttribute("Texture")]
		public string m_texture;

		/// <summary>
		/// The colour group is written as the element text, with the channels and texture as
		/// attributes of the same Material element.
		/// </summary>
		[XmlText]
		public BobbleheadColorID m_group;

		/// <summary>
		/// Scales each 0–255 channel into Unity's 0–1 range, so (255, 128, 0) gives (1, 0.502, 0);
		/// the three-argument Color constructor sets alpha to 1.
		/// </summary>
		public Color ToColor()
		{
			return new Color(m_r / 255f, m_g / 255f, m_b / 255f);
		}

		/// <summary>
		/// There is no null check, so toCopy must be non-null; m_texture is shared by reference,
		/// which is enough because strings are immutable.
		/// </summary>
		public void Copy(BobbleheadMaterial toCopy)
		{
			m_r = toCopy.m_r;
			m_g = toCopy.m_g;
			m_b = toCopy.m_b;
			m_texture = toCopy.m_texture;
			m_group = toCopy.m_group;
		}
	}
