/*
 * Holds one random event as loaded from XML: its tag, image, texts for the affected player and for
 * opponents, and a list of modifiers. The turn, the target player and the single-player and
 * campaign-only flags are marked XmlIgnore, so the serializer never reads them and they must be
 * set through the setters. Apply pushes each modifier either to the world or to the target player.
 * RandomEventList supplies a RandomEvents root element, so a whole file deserializes into one
 * list.
 */
using System.Xml.Serialization;

[System.Serializable]
public class CRandomEvent
{
    [XmlAttribute(AttributeName = "InternalName")]
    public string m_Tag;
    [XmlElement("Image")]
    public string m_Image;
    [XmlElement("Headline")]
    public string m_Headline;
    [XmlElement("OpponentHeadline")]
    public string m_OpponentHeadline;
    [XmlElement("Paragraph")]
    public string m_Paragraph;
    [XmlElement("OpponentParagraph")]
    public string m_OpponentParagraph;
    [XmlElement("EffectsText")]
    public string m_EffectsText;
    [XmlElement("OpponentEffectsText")]
    public string m_OpponentEffectsText;

    [XmlArray("Modifiers")]
    [XmlArrayItem("Modifier")]
    public System.Collections.Generic.List<CModifier> m_listModifiers = new System.Collections.Generic.List<CModifier>();

    [XmlIgnore]
    bool m_bIsSinglePlayerEvent;
    [XmlIgnore]
    bool m_bIsCampaignOnlyEvent;
    [XmlIgnore]
    int turnToTriggerOn;
    [XmlIgnore]
    int targetPlayer;
    /// <summary>
    /// Fetches the target player once, then walks the modifiers in order. WORLD modifiers go to the
    /// world, PLAYER modifiers go to that player with state, and any other target is skipped. state
    /// reaches only player modifiers, unchanged, and the method always returns true.
    /// </summary>
    public bool Apply(int state = 0x7FFFFFFF)
    {
        var target = World.g_World.GetPlayer(targetPlayer);
        for (int i = 0; i < m_listModifiers.Count; ++i)
        {
            if (m_listModifiers[i].GetTarget() == ModifierTarget.WORLD)
            {
                World.g_World.ApplyGameModifier(m_listModifiers[i]);
            }
            else if (m_listModifiers[i].GetTarget() == ModifierTarget.PLAYER)
            {
                target.ApplyGameModifier(m_listModifiers[i], state);
            }
        }
        return true;
    }

    public void SetIsSinglePlayerEvent(bool bValue)
    {
        m_bIsSinglePlayerEvent = bValue;
    }

    public bool IsSinglePlayerEvent()
    {
        return m_bIsSinglePlayerEvent;
    }

    public void SetIsCampaignOnlyEvent(bool bValue)
    {
        m_bIsCampaignOnlyEvent = bValue;
    }

    public bool IsCampaignOnlyEvent()
    {
        return m_bIsCampaignOnlyEvent;
    }

    public void SetTag(string szTag) { m_Tag = szTag; }
    public string GetTag() { return m_Tag; }

    public void SetImageFile(string szImage) { m_Image = szImage; }
    public string GetImageFile() { return m_Image; }

    public void SetHeadline(string szHeadline) { m_Headline = szHeadline; }
    public string GetHeadline() { return m_Headline; }

    public void SetOpponentHeadline(string szHeadline) { m_OpponentHeadline = szHeadline; }
    /// <summary>
    /// An opponent text falls back to the player's own text when it is null or empty, so an event
    /// needs opponent wording only where it differs; the paragraph and effects getters follow the
    /// same rule.
    /// </summary>
    public string GetOpponentHeadline() { if (m_OpponentHeadline == null || m_OpponentHeadline == "") return m_Headline; return m_OpponentHeadline; }

    public void SetParagraph(string szParagraph) { m_Paragraph = szParagraph; }
    public string GetParagraph() { return m_Paragraph; }

    public void SetOpponentParagraph(string szParagraph) { m_OpponentParagraph = szParagraph; }
    public string GetOpponentParagraph() { if (m_OpponentParagraph == null || m_OpponentParagraph == "") return m_Paragraph; return m_OpponentParagraph; }

    public void SetEffectsText(string szEffect)
    {
        m_EffectsText = szEffect;
    }

    public string GetEffectsText()
    {
        return m_EffectsText;
    }

    public void SetOpponentEffectsText(string szEffect)
    {
        m_OpponentEffectsText = szEffect;
    }

    public string GetOpponentEffectsText()
    {
        if (m_OpponentEffectsText == null || m_OpponentEffectsText == "") return m_EffectsText;
        return m_OpponentEffectsText;
    }

    public void SetTriggeringTurn(int turnNum) { turnToTriggerOn = turnNum; }
    public int GetTriggeringTurn() { return turnToTriggerOn; }

    public void SetTargetPlayer(int target) { targetPlayer = target; }
    public int GetTargetPlayer() { return targetPlayer; }

    public void AddModifier(CModifier pMod_in)
    {
        m_listModifiers.Add(pMod_in);
    }
}

[XmlRoot("RandomEvents")]
public class RandomEventList : System.Collections.Generic.List<CRandomEvent>
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create the list before it adds
    /// each CRandomEvent.
    /// </summary>
    public RandomEventList()
    {
    }
}
