/*
 * Saves an object of type T to a file as UTF-8 XML and loads one back with XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Cute
{
	public class XmlUtil
	{
		public static T Seialize<T>(string filename, T data)
		{
			// FileMode.Create overwrites an existing file, and the same object passed in is
			// returned.
			using (FileStream filestream = new FileStream(filename, FileMode.Create))
			{
				XmlSerializer s = new XmlSerializer(typeof(T));
				StreamWriter sw = new StreamWriter(filestream, Encoding.UTF8);
				s.Serialize(sw, data);
			}
			return data;
		}

		public static T Deserialize<T>(string filename)
		{
			T data;
			// FileMode.Open throws if the file does not exist.
			using (FileStream filestream = new FileStream(filename, FileMode.Open))
			{
				XmlSerializer s = new XmlSerializer(typeof(T));
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are prohibited and no external resources are resolved, so a file containing
				// a DOCTYPE throws instead of loading.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(filestream, settings))
				{
					data = (T)s.Deserialize(reader);
				}
			}
			return data;
		}
	}
}
