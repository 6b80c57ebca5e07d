using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// What LocalizationManager deserializes from localized_texts/text: one node an id, one field a
/// language code, read by reflection.
/// </summary>
[XmlRoot("texts")]
public class XMLLocalizedStringContainer
{
	[XmlElement("text")]
	public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
}

public class XMLLocalizedStringNode
{
	[XmlAttribute] public string id;
	[XmlAttribute] public string en;
	[XmlAttribute] public string de;
	[XmlAttribute] public string fr;
	[XmlAttribute] public string es;
	[XmlAttribute] public string pt;
	[XmlAttribute] public string it;
}
