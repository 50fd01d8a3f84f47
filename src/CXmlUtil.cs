/*
 * Writes any type to an XML file with XmlSerializer. It reads a type back from a TextAsset loaded
 * through Resources, not from the given file path itself.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class CXmlUtil
{
	public static T Seialize<T>(string filename, T data)
	{
		using (FileStream fileStream = new FileStream(filename, FileMode.Create))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			xmlSerializer.Serialize(fileStream, data);
		}
		// Returns the same data object that was passed in, after the stream is closed.
		return data;
	}

	public static T Deserialize<T>(string filename)
	{
		T result;
		// If the resource isn't found, the as cast yields null and reading text throws.
		using (StringReader textReader = new StringReader(CXmlUtil.ResourcesToTextAsset(filename).text))
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			result = (T)xmlSerializer.Deserialize(textReader);
		}
		return result;
	}

	private static TextAsset ResourcesToTextAsset(string filename)
	{
		// Keeps only the parent folder name and the bare file name; e.g. "Data/Stage/stage1.xml"
		// loads "Stage/XML/stage1".
		filename = Path.GetFileName(Path.GetDirectoryName(filename)) + "/XML/" + Path.GetFileNameWithoutExtension(filename);
		return Resources.Load(filename) as TextAsset;
	}
}
