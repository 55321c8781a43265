/*
 * Checks that both XML dictionary paths of the data library read back what they wrote: SDictionary
 * through XmlSerializer, and a plain Dictionary through ContentSerilizer's write and load calls,
 * each going through an in-memory string.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using ZombieGameEditor;

namespace VelbeTo.Tests
{
    /// <summary>
    /// The data library's XML dictionaries: what is written is read back.
    /// </summary>
    public class LibraryXmlTests
    {
        [Fact]
        public void SDictionaryRoundTripsThroughXmlSerializer()
        {
            SDictionary<string, int> written = new SDictionary<string, int>();
            written.Add("zomzom", 3);
            written.Add("club", 7);
            XmlSerializer serializer = new XmlSerializer(typeof(SDictionary<string, int>));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, written);

            SDictionary<string, int> read = (SDictionary<string, int>)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(written, read);
        }

        [Fact]
        public void ContentSerilizerReadsBackWhatItWrote()
        {
            Dictionary<string, int> written = new Dictionary<string, int> { { "zomzom", 3 }, { "club", 7 } };
            StringWriter text = new StringWriter();
            // Disposing the writer flushes it, so the string holds the whole document before it is
            // read back.
            using (XmlWriter writer = XmlWriter.Create(text))
                ContentSerilizer.WriteDictionary(written, writer);

            Dictionary<string, int> read;
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // MoveToContent skips the XML declaration and stops on the root element, where
                // LoadDictionary starts reading.
                reader.MoveToContent();
                read = ContentSerilizer.LoadDictionary<string, int>(reader);
            }

            Assert.Equal(written, read);
        }
    }
}
