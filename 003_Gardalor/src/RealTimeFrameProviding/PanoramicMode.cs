/*
 * Identifies a panoramic mode by its name alone, so instances with equal names compare equal and
 * hash alike.
 */
using System;
using System.Xml.XPath;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class PanoramicMode
    {
        public virtual string Name { get; private set; }

        public PanoramicMode(string name)
        {
            Name = name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Subclass instances also pass this cast, so the runtime type is not compared.
            var panoramicModeToCompare = obj as PanoramicMode;
            if (panoramicModeToCompare == null)
                return false;

            // The comparison is ordinal and case-sensitive, and two null names count as equal.
            return String.Equals(Name, panoramicModeToCompare.Name);
        }

        /// <summary>
        /// Gives the same result as the object overload without the cast.
        /// </summary>
        public bool Equals(PanoramicMode panoramicModeToCompare)
        {
            if (panoramicModeToCompare == null)
                return false;

            return String.Equals(Name, panoramicModeToCompare.Name);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
