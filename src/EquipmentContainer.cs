using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Equipment list saved as XML; CommonUtils.SaveEquipments encrypts it after Save.
/// </summary>
public class EquipmentContainer
{
	public List<Equipment> equipments = new List<Equipment>();
	
	public void Save(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(EquipmentContainer));
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}
}
