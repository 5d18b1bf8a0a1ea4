/*
 * Loads a named XML text asset from Resources under a configured path prefix and parses it.
 */
using UnityEngine;

using System.Xml;

public class XMLReader {

	private string relative_path = CadenaMensajes.nombrePathXML;
		
	public XMLReader() {
	}
	
	public XmlDocument loadXMLFile(string name) {
		
		var textAsset = Resources.Load<TextAsset> (relative_path + name);

		XmlDocument doc = new XmlDocument ();
		// A null resolver stops external resources such as DTDs from being fetched.
		doc.XmlResolver = null;
		doc.LoadXml (textAsset.text);

		
		return doc;
	}
}
