/*
 * Reads and writes a generic Dictionary as XML in a fixed layout. A Dictionary element holds
 * numElements with the entry count, then one item per entry with key and value children, each
 * written by an XmlSerializer for its type. LoadDictionary walks the same element names in the
 * same order that WriteDictionary emits them, so the two methods must be changed together.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace ZombieGameEditor
{
    public class ContentSerilizer
    {
        public static Dictionary<T, X> LoadDictionary<T, X>(XmlReader reader)
        {
	        XmlSerializer keySerializer = new XmlSerializer(typeof(T));
	        XmlSerializer valueSerializer = new XmlSerializer(typeof(X));
        
	        // The root element is <Dictionary>
	        reader.ReadStartElement("Dictionary");
	        reader.ReadStartElement("numElements");
	        // The loop below trusts this count instead of scanning for item elements, so it must
	        // equal the number of item elements that follow.
	        int numberOfElements = reader.ReadContentAsInt();
	        reader.ReadEndElement();
    	
	        // The count also sets the initial capacity.
	        Dictionary<T, X> result = new Dictionary<T,X>(numberOfElements);

            // Read the contents
	        for(int i = 0; i < numberOfElements; i++)
	        {
		        reader.ReadStartElement("item");
            
		        reader.ReadStartElement("key");
		        T key = (T)keySerializer.Deserialize(reader);
		        reader.ReadEndElement();

                reader.ReadStartElement("value");
                X value = (X)valueSerializer.Deserialize(reader);
		        reader.ReadEndElement();
            
		        // A repeated key makes Add throw, so the input must hold unique keys.
		        result.Add(key, value);

                reader.ReadEndElement();
		        
		        // This will bypass any excess elements like whitespace
		        reader.MoveToContent();
	        }

	        // Closes the outer Dictionary element after the last item.
	        reader.ReadEndElement();
            
	        return result;
        }

        public static void WriteDictionary<T, X>(Dictionary<T, X> dictionary, XmlWriter writer)
        {
	        int numberOfElements = dictionary.Count;

            XmlSerializer keySerializer = new XmlSerializer(typeof(T));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(X));
			        
	        writer.WriteStartElement("Dictionary");
	        writer.WriteStartElement("numElements");
	        // For a dictionary with three entries this writes <numElements>3</numElements>, which
	        // LoadDictionary reads back as its loop count.
	        writer.WriteValue(numberOfElements);
            writer.WriteEndElement();

            foreach (KeyValuePair<T, X> entry in dictionary)
            {
                writer.WriteStartElement("item");
		        writer.WriteStartElement("key");
	            // The serializer writes the key inside its own root element within key, which is
	            // the form Deserialize expects when loading.
	            keySerializer.Serialize(writer, entry.Key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
