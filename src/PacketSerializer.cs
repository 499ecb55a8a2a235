/*
 * Converts objects to XML text, and XML text back into Packet instances, using XmlSerializer.
 * Serialize builds its serializer from the runtime type of the argument. Deserialize goes through
 * a helper whose reader prohibits DTDs and has no external resolver.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Text;


public class PacketSerializer {
    public PacketSerializer() {
    }
    public static string Serialize(object objectInstance) {
        XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
        StringBuilder builder = new StringBuilder();
        using (TextWriter writer = new StringWriter(builder)) {
            serializer.Serialize(writer, objectInstance);
        }

        return builder.ToString();
    }

    public static Packet Deserialize(string objectData) {
        // The root element must match Packet's XML mapping, or XmlSerializer throws
        // InvalidOperationException.
        return (Packet)XmlDeserializeFromString(objectData, typeof(Packet));
    }

    private static object XmlDeserializeFromString(string objectData, Type type) {
        var serializer = new XmlSerializer(type);
        XmlReaderSettings settings = new XmlReaderSettings();
        // With Prohibit, any DOCTYPE in the input makes the reader throw instead of parsing it.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        using (TextReader reader = new StringReader(objectData))
        using (XmlReader xmlReader = XmlReader.Create(reader, settings)) {
            return serializer.Deserialize(xmlReader);
        }
    }
}
