/*
 * A CheckBox that carries the XmlSecObjectInfo it was built for, set once in the constructor and
 * read through SecObject.
 */
using System.Windows.Controls;
using CydaTra.ConfigObjects;

namespace CameraView.Controls
{
    public class SecObjectCheckBox : CheckBox
    {
        public XmlSecObjectInfo SecObject { get; private set; }

        public SecObjectCheckBox(XmlSecObjectInfo secObject)
        {
            SecObject = secObject;
        }
    }
}
