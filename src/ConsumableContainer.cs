using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Consumable list saved as XML; CommonUtils.SaveConsumables encrypts it after Save.
/// </summary>
public class ConsumableContainer
{
	public List<ItemVO> consumables = new List<ItemVO>();
	
	public void Save(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(ConsumableContainer));
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}
}
