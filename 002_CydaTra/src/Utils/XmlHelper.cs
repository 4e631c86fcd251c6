/*
 * Parses XML text once on construction and exposes the root element's literal xmlns attribute
 * value, or an empty string when there is no root or no such attribute.
 */
using System.Xml.Linq;

namespace CydaTra.Utils
{
    public class XmlHelper
    {
        private readonly XDocument _xDocument;
        private readonly string _nameSpace;

        public XmlHelper(string xmlText)
        {
            // XDocument.Parse throws on malformed text, so construction fails instead of producing
            // an empty namespace.
            _xDocument = XDocument.Parse(xmlText);
            _nameSpace = ParseXmlNamespace();
        }

        public string NameSpace
        {
            get
            {
                return _nameSpace;
            }
        }

        private string ParseXmlNamespace()
        {
            if (_xDocument.Root == null)
            {
                return string.Empty;
            }
            XAttribute atr = _xDocument.Root.Attribute("xmlns");
            if (atr != null)
            {
                return atr.Value;
            }
            return string.Empty;
        }
    }
}
