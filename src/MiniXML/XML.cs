using System.IO;
using System.Xml;

namespace MiniXML {
    /// <summary>
    /// Parser entry: reads XML text into XMLElement and XMLText nodes, with System.Xml doing the
    /// reading. Comments, processing instructions and whitespace-only text are left out; CDATA
    /// becomes text. Malformed XML throws System.Xml.XmlException.
    /// </summary>
    public static class XML {
        /// <summary>
        /// Returns the document's root element.
        /// </summary>
        public static XMLElement Parse(string xml) {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;
            settings.DtdProcessing = DtdProcessing.Ignore;

            XMLElement root = null;
            XMLElement current = null;

            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings)) {
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            XMLElement element = new XMLElement(reader.Name, current);

                            if (reader.MoveToFirstAttribute()) {
                                do {
                                    element.Attributes[reader.Name] = reader.Value;
                                } while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }

                            if (root == null)
                                root = element;

                            // An empty element (<item/>) has no end tag, so it never becomes current.
                            if (!reader.IsEmptyElement)
                                current = element;
                            break;
                        case XmlNodeType.EndElement:
                            current = current.Parent as XMLElement;
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.SignificantWhitespace:
                            new XMLText(reader.Value, current);
                            break;
                    }
                }
            }

            return root;
        }
    }
}
