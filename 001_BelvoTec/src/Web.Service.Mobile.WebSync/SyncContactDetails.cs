/*
 * Parses scheme contact entries from a service response into ContactDetail objects and their
 * ContactMethod lists. LoadContactDetails walks the SchemeContact elements, LoadContactDetail
 * fills in one entry, and LoadContactMethods collects that entry's methods. Each level reads until
 * a node carrying its closing tag name, and the outer loop then resumes after the inner level's
 * end tag. Contact methods are saved to the repository during parsing, but filling the
 * ContactDetail list is all that happens to contact details here.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using System.Xml.Serialization;

namespace Web.Service.Mobile.WebSync
{
	public class SyncContactDetails
	{
		public SyncContactDetails()
		{
		}

		/// <summary>
		/// Each SchemeContact start tag yields a ContactDetail stamped with member.
		/// LoadContactDetail reads up to that entry's end tag, so the SchemeContact end tag is
		/// never seen here.
		/// </summary>
		public static void LoadContactDetails(XmlReader xmlReader, string closingTag, string member, IList<ContactDetail> contactDetails)
		{
			bool loop = true;
			ContactDetail contactDetail = null;
			while (loop && xmlReader.Read())
			{
				if (xmlReader.Name == @"SchemeContact")
				{
					if (xmlReader.IsStartElement())
					{
						contactDetail = new ContactDetail();
						contactDetail.MemberNumber = member;
						LoadContactDetail(xmlReader, @"SchemeContact", contactDetail);
						contactDetails.Add(contactDetail);
					}
				}
				else
				{
					if (xmlReader.Name == closingTag)
					{
						loop = false;
					}
				}
			}
		}

		/// <summary>
		/// Each field is read as start tag, text, end tag by two Read calls around Value. Elements
		/// not listed in the switch are skipped.
		/// </summary>
		public static void LoadContactDetail(XmlReader xmlReader, string closingTag, ContactDetail contactDetail)
		{
			bool loop = true;
			IList<ContactMethod> methods = null;
			while (loop && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
					case "EntityNumber":
						xmlReader.Read();
						contactDetail.EntityNumber = xmlReader.Value;
						xmlReader.Read();
						break;
					case "EntityType":
						xmlReader.Read();
						contactDetail.EntityType = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Name":
						xmlReader.Read();
						contactDetail.Name = xmlReader.Value;
						xmlReader.Read();
						break;
					case "ContactUsDescription":
						xmlReader.Read();
						contactDetail.ContactUsDescription = xmlReader.Value;
						xmlReader.Read();
						break;
					case "ContactOrder":
						xmlReader.Read();
						contactDetail.ContactOrder = System.Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
					case "ContactMethods":
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								methods = new List<ContactMethod>();
								// Methods are saved as soon as they are parsed and keyed by
								// contactDetail.EntityNumber as already read, so EntityNumber must
								// come before ContactMethods in the entry.
								LoadContactMethods(xmlReader, @"ContactMethods", contactDetail.EntityNumber, methods);
								MedaidRepository.SaveContactMethods(methods);
							}
						break;
					default:
						if (xmlReader.Name == closingTag)
						{
							loop = false;
						}
						break;
				}
			}
		}
		/// <summary>
		/// A ContactMethod start tag creates a method linked to cdEntityNumber, and its end tag
		/// adds the method to contactMethods once all its fields have been set.
		/// </summary>
		public static void LoadContactMethods(XmlReader xmlReader, string closingTag, string cdEntityNumber, IList<ContactMethod> contactMethods)
		{
			bool loop = true;
			ContactMethod contactMethod = null;
			System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
			numberFormat.NumberDecimalSeparator = ".";
			while (loop && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
					case "ContactMethod":
						if (xmlReader.IsStartElement())
						{
							contactMethod = new ContactMethod();
							contactMethod.ContactDetailEntityNumber = cdEntityNumber;
						}
						else
						{
							contactMethods.Add(contactMethod);
						}
						break;
					case "Type":
						xmlReader.Read();
						contactMethod.Type = xmlReader.Value;
						xmlReader.Read();
						break;
					case "CardRequired":
						xmlReader.Read();
						contactMethod.CardRequired = xmlReader.Value;
						xmlReader.Read();
						break;
					case "CardOrder":
						xmlReader.Read();
						contactMethod.CardOrder = System.Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
					case "CardDescription":
						xmlReader.Read();
						contactMethod.CardDescription = xmlReader.Value;
						xmlReader.Read();
						break;
					case "ContactUsRequired":
						xmlReader.Read();
						contactMethod.ContactUsRequired = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Value":
						xmlReader.Read();
						contactMethod.Value = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Value2":
						xmlReader.Read();
						contactMethod.Value2 = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Value3":
						xmlReader.Read();
						contactMethod.Value3 = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Value4":
						xmlReader.Read();
						contactMethod.Value4 = xmlReader.Value;
						xmlReader.Read();
						break;
					default:
						if (xmlReader.Name == closingTag)
						{
							loop = false;
						}
						break;
				}
			}
		}
	}
}
