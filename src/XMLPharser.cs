/*
 * Flattens XML into a name-to-text map. For every element with the configured root tag name, each
 * direct child element's name maps to its inner text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class XMLPharser {

	private Dictionary<string,string> optionList = new Dictionary<string, string>();

	private string mainRoot = CadenaMensajes.mainRootXML;


	
	public XMLPharser() {
		
	}
	
	public void pharseXML(XmlDocument doc) {

		XmlNodeList mainElementsList = doc.GetElementsByTagName (mainRoot);

		XmlElement element;
		XmlElement childElement;

		foreach (XmlNode mainElements in  mainElementsList)
		{		
			element = (XmlElement) mainElements;

			foreach (XmlNode childNode in mainElements) {

				childElement = childNode as XmlElement;
				if (childElement == null) {
					continue;
				}

				// Because this assigns through the indexer, a repeated name, even under another
				// root, overwrites the earlier value.
				optionList [childElement.Name] = childElement.InnerText;

			}
		}
	}
	
	/// <summary>
	/// Returns the live map, which keeps entries from every earlier pharseXML call.
	/// </summary>
	public Dictionary<string,string> getOptions() {
		return optionList;
	}
}
