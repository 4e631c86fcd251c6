/*
 * Wraps an XElement as a dynamic object so XML can be walked with member syntax. Reading a member
 * returns the child element of that name, wrapped again; casting converts the element text; and
 * the indexer reads attributes. Instances come from a file, from a string through
 * CreateFromString, or internally for children, and the namespace flag is passed down to each
 * wrapped child.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Xml.Linq;
using System.Linq;

namespace Gardalor
{
    public class DynamicXmlParser : DynamicObject
    {
        private readonly XElement _element;
        private readonly bool _useNamespace;

        public XElement Element { get { return _element; } }

        /// <summary>
        /// Loading from a file leaves _useNamespace false, so member lookups ignore the root's
        /// namespace.
        /// </summary>
        public DynamicXmlParser(string filename)
        {
            _element = XElement.Load(filename);
        }

        private DynamicXmlParser(string stream, bool useNamespace)
        {
            _useNamespace = useNamespace;
            _element = XElement.Parse(stream);
        }

        public static DynamicXmlParser CreateFromString(string str, bool useNamespace = false)
        {
            return new DynamicXmlParser(str, useNamespace);
        }

        private DynamicXmlParser(XElement el, bool useNamespace)
        {
            _useNamespace = useNamespace;
            _element = el;
        }

        /// <summary>
        /// Returns the inner-xml (i.e. the subelements of the current Element)
        /// </summary>
        public List<object> Children
        {
            get
            {
                if (_element != null)
                {
                    var elements = new List<XElement>(_element.Elements());
                    var result = new List<object>(elements.Count);
                    result.AddRange(from el in elements select new DynamicXmlParser(el, _useNamespace));
                    return result;
                }
                return null;
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (_element == null)
            {
                result = null;
                return false;
            }
            string name;
            // With the flag on and the element in a namespace, the name takes the expanded
            // "{namespace}name" form, so children are looked up in the parent's namespace.
            if (_useNamespace && !string.IsNullOrEmpty(_element.Name.NamespaceName))
                name = "{" + _element.Name.NamespaceName + "}" + binder.Name;
            else
                name = binder.Name;

            XElement nextElement = _element.Element(name);
            // Returning true with a null result makes access to a missing child evaluate to null
            // instead of raising a binder error. Any further member access on that null then
            // fails.
            if (nextElement == null)
            {
                result = null;
                return true;
            }
            result = new DynamicXmlParser(nextElement, _useNamespace);
            return true;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            try
            {
            // Convert.ChangeType converts the element text, so casting an element whose text is
            // "42" to int gives 42. When the conversion throws, the base DynamicObject handling
            // runs instead, and it declines the conversion.
            result = System.Convert.ChangeType(_element.Value, binder.ReturnType);
            return true;
        }
            catch
            { }
            return base.TryConvert(binder, out result);
        }
        
        public override string ToString()
        {
            if (_element != null)
                return _element.Value;
            return string.Empty;
        }

        /// <summary>
        /// Returns an attribute of the Current-Element.
        /// If the element or the attribute is missing, returns an empty string
        /// </summary>
        public string this[string attr]
        {
            get
            {
                if (_element != null)
                {
                    XAttribute xAttribute = _element.Attribute(attr);
                    if (xAttribute != null)
                        return xAttribute.Value;
                }
                // Returns an empty string, not null, when the attribute or the element is absent.
                return string.Empty;
            }
        }
    }
}
