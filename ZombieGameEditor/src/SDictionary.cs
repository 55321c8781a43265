/*
 * Makes a generic Dictionary serializable by XmlSerializer through IXmlSerializable. WriteXml
 * emits each entry as an item element that holds a key element and a value element, each filled by
 * a per-type XmlSerializer. ReadXml walks the same layout back and adds each entry with Add.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZombieGameEditor
{
    [XmlRoot("dictionary")]
    public class SDictionary<TKey, TValue>
        : Dictionary<TKey, TValue>, IXmlSerializable
    {

        #region IXmlSerializable Members

        /// <summary>
        /// Returning null is allowed for IXmlSerializable, and no schema is offered.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects repeated item, key, value elements; an empty wrapper element is consumed and the
        /// method returns at once; a repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                this.Add(key, value);

                reader.ReadEndElement();
                // MoveToContent skips whitespace, so the loop test sees either the next item or
                // the wrapper's end tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag so the caller's reader continues after this
            // dictionary.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Only the entries are written here; the enclosing element comes from whoever serializes
        /// the dictionary.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
