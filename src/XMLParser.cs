using System.IO;
using System.Xml;

public delegate void xmlStartTagCallBack(string name, XMLProperty[] properties);
public delegate void xmlEndTagCallBack(string tag);

/**
 * Xml을 읽어 태그마다 콜백을 부르는 클래스.
 */
public class XMLParser {
	/// <summary>
	/// Calls start with every element's attributes in document order, and end when it closes; an
	/// empty element calls both.
	/// </summary>
	public void parse(string xml, xmlStartTagCallBack start, xmlEndTagCallBack end) {
		using (XmlReader reader = XmlReader.Create(new StringReader(xml))) {
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.Element) {
					string name = reader.Name;
					bool empty = reader.IsEmptyElement;
					XMLProperty[] properties = new XMLProperty[reader.AttributeCount];
					for (int i = 0 ; i < properties.Length ; i++) {
						reader.MoveToAttribute(i);
						properties[i] = new XMLProperty(reader.Name, reader.Value);
					}
					start(name, properties);
					if (empty) end(name);
				}else if (reader.NodeType == XmlNodeType.EndElement) {
					end(reader.Name);
				}
			}
		}
	}
}
