// Stand-in for Unity's UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage):
// they hold what they would draw; nothing is drawn. The m_ fields may be set by scene and bundle lists.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        private Font m_Font;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
    }

    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class RawImage : MaskableGraphic
    {
        private Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}
