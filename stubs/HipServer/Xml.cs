// Stand-in of the medical aid's backend: writes answers as compact XML (no whitespace between elements, unprefixed names,
// empty values left out) because the app's parsers read element by element with XmlReader.Name and Read/Value/Read.
using System;
using System.Globalization;
using System.Security;
using System.Text;

namespace HipServer
{
    public sealed class Xml
    {
        private readonly StringBuilder sb = new StringBuilder();

        public Xml Open(string name)
        {
            sb.Append('<').Append(name).Append('>');
            return this;
        }

        public Xml Open(string name, string xmlns)
        {
            sb.Append('<').Append(name).Append(" xmlns=\"").Append(xmlns).Append("\">");
            return this;
        }

        public Xml Close(string name)
        {
            sb.Append("</").Append(name).Append('>');
            return this;
        }

        /// <summary>Writes an empty element (a list with no rows).</summary>
        public Xml Empty(string name)
        {
            sb.Append('<').Append(name).Append("/>");
            return this;
        }

        /// <summary>Writes &lt;name&gt;value&lt;/name&gt;; leaves the element out when the value is null or empty.</summary>
        public Xml El(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return this;
            }
            sb.Append('<').Append(name).Append('>').Append(SecurityElement.Escape(value)).Append("</").Append(name).Append('>');
            return this;
        }

        public Xml El(string name, long value)
        {
            return El(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public Xml El(string name, double value)
        {
            return El(name, value.ToString("0.000000", CultureInfo.InvariantCulture));
        }

        /// <summary>An amount in rands with a '.' decimal separator.</summary>
        public Xml Amount(string name, decimal value)
        {
            return El(name, value.ToString("0.00", CultureInfo.InvariantCulture));
        }

        public Xml Raw(string xml)
        {
            sb.Append(xml);
            return this;
        }

        public Xml Address(string name, Address a)
        {
            if (a == null)
            {
                return this;
            }
            return Open(name).El("Line1", a.Line1).El("Line2", a.Line2).El("Line3", a.Line3).El("Line4", a.Line4)
                .El("Postcode", a.Postcode).Close(name);
        }

        public override string ToString()
        {
            return sb.ToString();
        }
    }
}
