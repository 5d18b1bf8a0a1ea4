/*
 * On Awake, loads the XML file named after the current scene, parses it and stores the parsed
 * options in ConfigSingleton for other components.
 */
using UnityEngine;

public class Config:MonoBehaviour 
{
	
	private string _filename = string.Empty;

	void Awake ()
	{
		_filename = Application.loadedLevelName;

		//parsear xml
		XMLReader reader = new XMLReader();
		XMLPharser pharser = new XMLPharser();
		
		pharser.pharseXML(reader.loadXMLFile(_filename));
		
		//asignar datos	
		ConfigSingleton.Instance.option = pharser.getOptions();
	}

	public string fileName
	{
		get{ return _filename;}
		set{ _filename = value;}
	}
}
