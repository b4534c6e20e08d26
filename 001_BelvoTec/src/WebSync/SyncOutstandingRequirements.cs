/*
 * Reads an OutstandingRequirements section from a forward-only XmlReader into a caller-supplied
 * list, stamping each item with the member number. The outer loop creates an item for each
 * OutstandingRequirement start element, and the inner loop consumes that element's children up to
 * its end tag. Both loops share the reader's position, and the outer one stops at the section's
 * closing tag name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace WebSync
{
	public class SyncOutstandingRequirements
	{
		public SyncOutstandingRequirements ()
		{
		}

		public static void LoadOutstandingRequirements (XmlReader xmlReader, string closingTag, long member, IList<DataAccess.OutstandingRequirement> outstandingRequirements)
		{
			bool loadData = true;

			// Ends on the first node named closingTag or at the end of the stream.
			while (loadData && xmlReader.Read ()) {
				String xmlTagName = xmlReader.Name;
				if (xmlTagName == "OutstandingRequirement") {
                    
					// The end tag shares the name, so IsStartElement keeps it from creating an
					// extra item.
					if (xmlReader.IsStartElement ()) {
						//We have additional nodes so read them
						DataAccess.OutstandingRequirement outstandingRequirement = new DataAccess.OutstandingRequirement ();
						outstandingRequirement.MemberNumber = member;
						LoadOutstandingRequirement (xmlReader, "OutstandingRequirement", outstandingRequirement);
						outstandingRequirements.Add (outstandingRequirement);
					}
				} else if (xmlReader.Name == closingTag) {
					loadData = false;
				}
			}

		}

		public static void LoadOutstandingRequirement (XmlReader xmlReader, string closingTag, DataAccess.OutstandingRequirement outstandingRequirement)
		{
			bool loadData = true;

			while (loadData && xmlReader.Read ()) {
                
				switch (xmlReader.Name) {
				case "RequirementNumber":
					// Steps onto the text node, converts it (for example "42" becomes 42), then
					// steps past it toward the end tag.
					xmlReader.Read ();
					outstandingRequirement.RequirementNumber = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "Description":
					// A self-closing Description has no text node, so it gets an empty string
					// without the reader moving.
					if (xmlReader.IsEmptyElement) {
						outstandingRequirement.Description = string.Empty;
						break;
					}
					xmlReader.Read ();
					outstandingRequirement.Description = xmlReader.Value;
					xmlReader.Read ();
					break;

				default:
					if (xmlReader.Name == closingTag) {
                        
						loadData = false;
					}
					break;

				}





			}
		}
	}
}
