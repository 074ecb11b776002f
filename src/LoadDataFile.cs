/*
 * Decrypts a level resource into an XML tree that the getters read by child index, and can also
 * write such encrypted files. The constructor decrypts at once, so the getters work right after
 * construction. A Resources text asset is parsed as XML, the text of its root is passed with _Key
 * to codec.Decrypt, and the result is parsed back in as that root's children. EncriptFile runs the
 * other way: it encrypts a source asset's whole text and saves it as the root text of a new XML
 * file on the desktop. Each of these methods overwrites _xmlDoc, _Key, _XMLAsset and _FilePath.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using System;
using System.Xml;
using UnityEngine;


public class LoadDataFile
{
	private XmlDocument _xmlDoc;
	
	private XmlNode _RootNode;
	/// <summary>
	/// After decryption this points at the second top-level node of the loaded document, and the
	/// getters index its children.
	/// </summary>
	private XmlNode _LevelRootNode;
	private XmlNode _HintRootNode;
	
	private TextAsset _XMLAsset;
	
	private string _FilePath;
	
	private string _Key;

	private EnDec codec;

	private XmlDocument _LevelDatafile;
	private XmlDocument _HintDatafile;

	public LoadDataFile()
	{
		codec = new EnDec ();
		string file = "khhbsadfjzbv";

		DecriptLevelFile (file);

	}

	/// <summary>
	/// id is zero-based over the root's children, and the text of that child's first child is
	/// returned; id 2 reads child 2, then child 0. An out-of-range index gives a null node and
	/// throws.
	/// </summary>
	public string GetLevelText(int id)
	{
		return _LevelRootNode.ChildNodes.Item(id).ChildNodes.Item(0).InnerText;
	}

	/// <summary>
	/// Both indices are one-based and are always read under the root's first child: _level 3 with
	/// _iQuiz 2 reads child 0, then child 2, then child 1.
	/// </summary>
	public string GetLevelQuizText(int _level, int _iQuiz){
		return _LevelRootNode.ChildNodes.Item (0).ChildNodes.Item (_level-1).ChildNodes.Item (_iQuiz-1).InnerText;
	}

	public string GetImageInfo(int id)
	{
		return _LevelRootNode.ChildNodes.Item(id).ChildNodes.Item(1).InnerText;
	}

	public void EncriptFile(string _strLevelFileName, string strSourceFileName)
	{
		
		_xmlDoc = new XmlDocument();
		XmlNode docNode = _xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
		_xmlDoc.AppendChild(docNode);
		
		_RootNode = _xmlDoc.CreateElement("root");
		_xmlDoc.AppendChild(_RootNode);
		
		_Key = "ENCRYPTION_KEY_PLACEHOLDER";
		
		_FilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+@"/"+_strLevelFileName+".xml";
		
		Debug.Log( _FilePath);
		
		//level text
		_XMLAsset = Resources.Load(strSourceFileName) as TextAsset;
		
		string Encriptedstring = codec.Encrypt(_XMLAsset.ToString(),_Key);

		_RootNode.InnerText = Encriptedstring;

		_xmlDoc.Save(_FilePath);

	}

	private void DecriptLevelFile(string _strLevelFileName)
	{

		_xmlDoc = new XmlDocument();
		_xmlDoc.XmlResolver = null;
		XmlNode docNode = _xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
		_xmlDoc.AppendChild(docNode);
		
		_LevelRootNode = _xmlDoc.CreateElement("root");
		_xmlDoc.AppendChild(_LevelRootNode);
		
		_Key = "ENCRYPTION_KEY_PLACEHOLDER";
		
		_XMLAsset = Resources.Load(_strLevelFileName) as TextAsset;
		// LoadXml discards the declaration and root built above.
		_xmlDoc.LoadXml(_XMLAsset.ToString());	

	 	// Index 1 assumes that the asset begins with an XML declaration before its root element.
	 	_LevelRootNode = _xmlDoc.ChildNodes.Item(1);

		string decriptedstring = codec.Decrypt(_LevelRootNode.InnerText,_Key);
		// Assigning InnerXml parses the decrypted text as markup, so that text must be
		// well-formed.
		_LevelRootNode.InnerXml = decriptedstring;

		_LevelDatafile = new XmlDocument();
		_LevelDatafile.XmlResolver = null;
		_LevelDatafile.LoadXml(_xmlDoc.InnerXml);
	}

	private void RestoreLevelFile()
	{
		
		_xmlDoc = new XmlDocument();
		_xmlDoc.XmlResolver = null;
		XmlNode docNode = _xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
		_xmlDoc.AppendChild(docNode);
		
		_LevelRootNode = _xmlDoc.CreateElement("root");
		_xmlDoc.AppendChild(_LevelRootNode);
		
		_Key = "ENCRYPTION_KEY_PLACEHOLDER";
		
		_XMLAsset = Resources.Load("khhbsadfjzbv") as TextAsset;
		_xmlDoc.LoadXml(_XMLAsset.ToString());	
		
	 	_LevelRootNode = _xmlDoc.ChildNodes.Item(1);

		string decriptedstring = codec.Decrypt(_LevelRootNode.InnerText,_Key);
		_LevelRootNode.InnerXml = decriptedstring;

		_LevelDatafile = new XmlDocument();
		_LevelDatafile.XmlResolver = null;
		_LevelDatafile.LoadXml(_xmlDoc.InnerXml);
		
		_FilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop)+@"/_data.xml";
		_xmlDoc.Save(_FilePath);
	}
	
}
