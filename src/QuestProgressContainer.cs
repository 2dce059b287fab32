using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The player's quest log, saved as XML. CommonUtils.SaveQuestProgress encrypts everything under
/// the root element; Load also reads the plain form.
/// </summary>
public class QuestProgressContainer
{
	public List<QuestProgressVO> questProgress = new List<QuestProgressVO>();
	
	public void Save(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(QuestProgressContainer));
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}
	
	/// <summary>
	/// Returns an empty log when the file is missing.
	/// </summary>
	public static QuestProgressContainer Load(string path)
	{
		if(!File.Exists(path))
		{
			return new QuestProgressContainer();
		}
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(path);
		XmlElement xmlElem = xmlDoc.DocumentElement;
		
		// An encrypted file holds one text node under the root instead of elements.
		if(xmlElem.ChildNodes.Count == 1 && xmlElem.FirstChild.NodeType == XmlNodeType.Text)
		{
			xmlElem.InnerXml = CommonUtils.Decrypt(xmlElem.InnerText.Trim());
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(QuestProgressContainer));
		using(StringReader reader = new StringReader(xmlDoc.OuterXml))
		{
			QuestProgressContainer qpc = (QuestProgressContainer)serializer.Deserialize(reader);
			if(qpc.questProgress == null)
			{
				qpc.questProgress = new List<QuestProgressVO>();
			}
			return qpc;
		}
	}
}
