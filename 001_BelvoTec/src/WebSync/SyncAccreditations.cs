/*
 * Reads accreditation records from a forward-only XmlReader positioned inside an enclosing
 * element. LoadAccreditations finds each Accreditation start tag, creates a record carrying the
 * intermediary number and passes the shared reader to LoadAccreditation, which fills the record
 * from child elements and returns past the Accreditation end tag.
 */
using System;
using System.Collections.Generic;
using DataAccess;
using System.Xml;

namespace WebSync
{
	public class SyncAccreditations
	{
		public SyncAccreditations()
		{
		}

		/// <summary>
		/// Stops at the first node named closingTag, whether start or end tag, or when the reader
		/// runs out; records are appended to the caller's list.
		/// </summary>
		public static void LoadAccreditations(XmlReader xmlReader, string closingTag, long intermediaryNumber, IList<Accreditation> accreditations)
		{
			bool endFound = false;
			while (!endFound && xmlReader.Read ()) 
			{ 
				string tagName = xmlReader.Name;
				if (tagName == "Accreditation") 
				{
					if (xmlReader.IsStartElement()) 
					{
						Accreditation accreditation = new Accreditation();
						accreditation.IntermediaryNumber = intermediaryNumber;

						// Returns with the reader on the Accreditation end tag, so the outer loop
						// resumes at the next sibling.
						LoadAccreditation(xmlReader, "Accreditation", accreditation);

						accreditations.Add(accreditation);
					}
				} 
				else if (xmlReader.Name == closingTag) 
				{
					endFound = true;
				}
			}
		}

		public static void LoadAccreditation(XmlReader xmlReader, string closingTag, Accreditation accreditation)
		{
			bool endFound = false;
			while (!endFound && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
				case "AccredType":
					// Moves onto the text node; for an empty element this lands on the end tag
					// instead and Value is empty.
					xmlReader.Read ();
					accreditation.AccreditationType = xmlReader.Value;
					// Steps past the element's end tag only when the previous read landed on text.
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				case "AccredDesc":
					xmlReader.Read ();
					accreditation.AccreditationDescription = xmlReader.Value;
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				case "FromDate":
					xmlReader.Read ();
					// An empty date leaves the property unset; non-numeric text makes
					// Convert.ToInt32 throw.
					if (xmlReader.Value.Length > 0) accreditation.FromDate = Convert.ToInt32 (xmlReader.Value);
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				case "ToDate":
					xmlReader.Read ();
					if (xmlReader.Value.Length > 0) accreditation.ToDate = Convert.ToInt32 (xmlReader.Value);
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				case "Reference":
					xmlReader.Read ();
					accreditation.Reference = xmlReader.Value;
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				case "WarningMessage":
					xmlReader.Read ();
					accreditation.WarningMessage = xmlReader.Value;
					if (xmlReader.NodeType != XmlNodeType.EndElement) xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag)
					{
						endFound = true;
					}
					break;
				}
			}
		}
	}
}
