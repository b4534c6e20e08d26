/*
 * Reads member records from a forward-only XmlReader into Member and Dependant objects, and clears
 * the local repository tables that hold them. Each loader walks the nodes after the reader's
 * current position with a switch on the node name. It hands nested blocks such as dependants,
 * addresses, bank details and next of kin to a private loader, which returns once it sees a node
 * with the matching closing tag. Every loader therefore moves the one reader that its caller also
 * uses. The four-argument LoadMember clears stored data, products and tariffs before parsing; the
 * broker variant clears only products and tariffs, and the outstanding-requirements variant clears
 * nothing. Other helpers delete one member's rows, test list membership, and download dependants'
 * profile pictures on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Net;
using System.IO;
using System.Threading;

using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Has no fields, so all real work goes through the static methods, and creating an instance
    /// gives nothing to hold between calls.
    /// </summary>
    public class SyncMember
    {
        public SyncMember()
        {
        }

        /// <summary>
        /// Fills member from the nodes that follow the reader's position, and appends to
        /// dependants, until a node named closingTag is met or the stream ends. Only the element
        /// names in the switch change member. Fields absent from the XML keep whatever value member
        /// already had, so passing a fresh Member gives defaults for them.
        /// </summary>
        public static void LoadMember(XmlReader xmlReader, string closingTag, Member member, IList<Dependant> dependants)
		{
            bool more = true;

            // Runs before any parsing, so it is given member.MemberNumber as it stood on entry,
            // not the number read below. It removes every row that the parameterless repository
            // Get calls return.
            DeleteData(member.MemberNumber);

			// Removes every stored product and then every stored tariff; nothing is inserted.
			InsertCommonData();

            // Clone gives a writable copy, since a culture's own number format can be read-only.
            // Forcing "." as the decimal separator makes a Premium such as "123.45" parse the same
            // whatever the device locale is.
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            info.NumberDecimalSeparator = ".";

            // Each simple case follows one pattern: the first Read moves from the start tag to its
            // text node, Value takes the text, and the second Read moves onto the end tag, which
            // the loop's next Read steps past. This relies on each simple element holding text;
            // with <Email></Email> the first Read already lands on the end tag and the second on
            // whatever follows.
            while (more && xmlReader.Read())
			{
				// The switch is on Name alone, so end tags and whitespace nodes reach it too;
				// whitespace has an empty name and falls to default.
				switch (xmlReader.Name) {
					//MEMBER
					case "MembershipNumber":
						xmlReader.Read ();
						member.MemberNumber = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PayerNumber":
						xmlReader.Read ();
						// Convert.ToInt64 throws FormatException on empty or non-numeric text and
						// OverflowException outside the long range. Nothing here catches either,
						// so one bad value stops the whole load partway, after DeleteData has run.
						member.PayerNumber = System.Convert.ToInt64 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "Product":
						xmlReader.Read ();
						member.ProductNumber = System.Convert.ToInt64 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "ProductName":
						xmlReader.Read ();
						member.ProductName = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ProductNameOnly":
						xmlReader.Read ();
						member.ProductNameOnly = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ProductDescription":
						xmlReader.Read ();
						member.ProductDescription = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Premium":
						xmlReader.Read ();
						// Premium is stored in whole hundredths: "123.45" becomes 12345.
						// Convert.ToInt64 on a decimal rounds to the nearest integer with ties to
						// even, so "0.125" gives 12.5 and then 12.
						decimal d = decimal.Parse(xmlReader.Value, info);
						member.Premium = System.Convert.ToInt64 (d * 100);
						xmlReader.Read ();
						break;
					case "SelfPaying":
						xmlReader.Read ();
						// This value, IsNTU and the *Invalid fields below are kept as the raw
						// element text, with no conversion to a bool.
						member.SelfPaying = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "JoinDate":
						xmlReader.Read ();
						// The JoinDate text is kept as a plain integer in CommencementDate; it is
						// not parsed or checked as a date.
						member.CommencementDate = System.Convert.ToInt32 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "TerminationDate":
						// A self-closing <TerminationDate/> has no text node, so the reader stays
						// where it is and TerminationDate keeps its previous value. Reading on
						// would hand Convert.ToInt32 an empty string, which throws
						// FormatException.
						if (xmlReader.IsEmptyElement)
							break;
						xmlReader.Read ();
						member.TerminationDate = System.Convert.ToInt32 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "Status":
						xmlReader.Read ();
						member.Status = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "StatusDescription":
						xmlReader.Read ();
						member.StatusDescription = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "NewBusinessStep":
						xmlReader.Read ();
						member.NewBusinessStepDescription = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "IsNTU":
						xmlReader.Read ();
						member.IsNTU = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Email":
						xmlReader.Read ();
						member.Email = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ContactTelephone":
						xmlReader.Read ();
						member.ContactTelephone = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "CellPhoneNo":
						xmlReader.Read ();
						member.CellPhone = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Dependants":
						// LoadDependants consumes everything up to its own closing tag, so when it
						// returns the outer loop resumes after the dependants block.
						if (xmlReader.IsStartElement ()) {    
							// Dependants are stamped with member.MemberNumber as it is at this
							// moment, so MembershipNumber must come before Dependants in the XML
							// for them to carry this member's number.
							LoadDependants (xmlReader, "Dependants", member.MemberNumber, member, dependants);
						}
						break;
					case "PhysicalAddress":
						if (xmlReader.IsStartElement ()) {
							// Both address blocks use the same child names, Line1 to Line4 and
							// Postcode, so each block goes to its own loader; that loader stops at
							// its own closing tag, which keeps physical and postal lines apart.
							LoadMemberPhysicalAddress (xmlReader, "PhysicalAddress", member);
						}
						break;
					case "PostalAddress":
						if (xmlReader.IsStartElement ()) {
							LoadMemberPostalAddress (xmlReader, "PostalAddress", member);
						}
						break;
					case "ContributionsBankDetails":
						if (xmlReader.IsStartElement ()) {
							// Contribution and claims-refund details also share child names and
							// are told apart only by which loader reads them.
							LoadMemberContributionBankDetails (xmlReader, "ContributionsBankDetails", member);
						}
						break;
					case "ClaimsRefundBankDetails":
						if (xmlReader.IsStartElement ()) {
							LoadMemberClaimsRefundBankDetails (xmlReader, "ClaimsRefundBankDetails", member);
						}
						break;
                    case "Policyholder":
                        if (xmlReader.IsStartElement())
                        {
                            // Only this overload reads Policyholder. The other two have no case
                            // for it, so there its text falls to default and is not stored.
                            xmlReader.Read();
                            member.PolicyHolderNo = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
					case "ContactTelephoneInvalid":
						xmlReader.Read ();
						member.ContactTelephoneInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "CellPhoneNoInvalid":
						xmlReader.Read ();
						member.CellPhoneInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "EmailInvalid":
						xmlReader.Read ();
						member.EmailInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PhysicalAddressInvalid":
						xmlReader.Read ();
						member.PhysicalAddressInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PostalAddressInvalid":
						xmlReader.Read ();
						member.PostalAddressInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ContributionsBankDetailsInvalid":
						xmlReader.Read ();
						member.ContributionsBankDetailsInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ClaimsRefundBankDetailsInvalid":
						xmlReader.Read ();
						member.ClaimsRefundBankDetailsInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
                    case "BenefitsBrochureURL":
                        xmlReader.Read();
                        member.BenefitsBrochureURL = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
						// Reached by the closing tag and also by any unknown element. An unknown
						// element is not skipped as a block, so its children still reach this
						// switch and can set member fields if their names match a case.
						if (xmlReader.Name == closingTag) {
							more = false;
						}
						break;
				}
			}
		}

        /// <summary>
        /// Parses like the four-argument LoadMember but never calls DeleteData, so existing member
        /// rows stay in the repository. It has no ProductNameOnly, ProductDescription or
        /// Policyholder case, so those elements fall to default and their values are not stored.
        /// </summary>
        public static void LoadMemberForBroker(string memberNumber, XmlReader xmlReader, string closingTag, Member member, IList<Dependant> dependants)
        {
            bool more = true;

            // Only products and tariffs are cleared before this parse.
            InsertCommonData();

            // Uses the same writable "." decimal format as LoadMember, so premiums convert to the
            // same hundredths here.
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            info.NumberDecimalSeparator = ".";

            // Ends on the first node named closingTag or at the end of the stream; the same
            // text-then-end-tag reading pattern applies to each simple case.
            while (more && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    //MEMBER
                    case "MembershipNumber":
                        xmlReader.Read();
                        member.MemberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PayerNumber":
                        xmlReader.Read();
                        member.PayerNumber = System.Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Product":
                        xmlReader.Read();
                        member.ProductNumber = System.Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProductName":
                        xmlReader.Read();
                        member.ProductName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Premium":
                        xmlReader.Read();
                        decimal d = decimal.Parse(xmlReader.Value, info);
                        // "99.90" becomes 9990, rounded the same way as in LoadMember.
                        member.Premium = System.Convert.ToInt64(d * 100);
                        xmlReader.Read();
                        break;
                    case "SelfPaying":
                        xmlReader.Read();
                        member.SelfPaying = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "JoinDate":
                        xmlReader.Read();
                        member.CommencementDate = System.Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TerminationDate":
                        // An empty <TerminationDate/> leaves the field unchanged instead of
                        // passing an empty string to Convert.ToInt32.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        member.TerminationDate = System.Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Status":
                        xmlReader.Read();
                        member.Status = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "StatusDescription":
                        xmlReader.Read();
                        member.StatusDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "NewBusinessStep":
                        xmlReader.Read();
                        member.NewBusinessStepDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IsNTU":
                        xmlReader.Read();
                        member.IsNTU = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Email":
                        xmlReader.Read();
                        member.Email = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ContactTelephone":
                        xmlReader.Read();
                        member.ContactTelephone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNo":
                        xmlReader.Read();
                        member.CellPhone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Dependants":
                        if (xmlReader.IsStartElement())
                        {
                            // Dependants are appended to the caller's list, so a list reused
                            // across calls keeps the dependants of earlier members, while
                            // DependantOrder restarts at 1 on every call.
                            LoadDependants(xmlReader, "Dependants", member.MemberNumber, member, dependants);
                        }
                        break;
                    case "PhysicalAddress":
                        if (xmlReader.IsStartElement())
                        {
                            LoadMemberPhysicalAddress(xmlReader, "PhysicalAddress", member);
                        }
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement())
                        {
                            LoadMemberPostalAddress(xmlReader, "PostalAddress", member);
                        }
                        break;
                    case "ContributionsBankDetails":
                        if (xmlReader.IsStartElement())
                        {
                            LoadMemberContributionBankDetails(xmlReader, "ContributionsBankDetails", member);
                        }
                        break;
                    case "ClaimsRefundBankDetails":
                        if (xmlReader.IsStartElement())
                        {
                            LoadMemberClaimsRefundBankDetails(xmlReader, "ClaimsRefundBankDetails", member);
                        }
                        break;
                    case "ContactTelephoneInvalid":
                        xmlReader.Read();
                        member.ContactTelephoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNoInvalid":
                        xmlReader.Read();
                        member.CellPhoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "EmailInvalid":
                        xmlReader.Read();
                        member.EmailInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddressInvalid":
                        xmlReader.Read();
                        member.PhysicalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PostalAddressInvalid":
                        xmlReader.Read();
                        member.PostalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ContributionsBankDetailsInvalid":
                        xmlReader.Read();
                        member.ContributionsBankDetailsInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ClaimsRefundBankDetailsInvalid":
                        xmlReader.Read();
                        member.ClaimsRefundBankDetailsInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BenefitsBrochureURL":
                        xmlReader.Read();
                        member.BenefitsBrochureURL = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            more = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the same member fields as the four-argument overload, except ProductDescription
        /// and Policyholder, and also collects outstanding requirements. It deletes nothing
        /// beforehand, and calls neither DeleteData nor InsertCommonData.
        /// </summary>
        public static void LoadMember(XmlReader xmlReader, string closingTag, Member member, IList<Dependant> dependants, IList<OutstandingRequirement> outstandingRequirements)
		{
			bool more = true;

            // Uses the same "." separator as the other overloads, so Premium text converts
            // identically here.
            NumberFormatInfo info = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            info.NumberDecimalSeparator = ".";

            while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
					//MEMBER
					case "MembershipNumber":
						xmlReader.Read ();
						member.MemberNumber = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PayerNumber":
						xmlReader.Read ();
						member.PayerNumber = System.Convert.ToInt64 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "Product":
						xmlReader.Read ();
						member.ProductNumber = System.Convert.ToInt64 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "ProductName":
						xmlReader.Read ();
						member.ProductName = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ProductNameOnly":
						xmlReader.Read ();
						member.ProductNameOnly = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Premium":
						xmlReader.Read ();
						decimal d = decimal.Parse(xmlReader.Value, info);
						// Uses the same conversion to hundredths: "250.5" becomes 25050.
						member.Premium = System.Convert.ToInt64 (d * 100);
						xmlReader.Read ();
						break;
					case "SelfPaying":
						xmlReader.Read ();
						member.SelfPaying = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "JoinDate":
						xmlReader.Read ();
						member.CommencementDate = System.Convert.ToInt32 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "TerminationDate":
						if (xmlReader.IsEmptyElement)
							break;
						xmlReader.Read ();
						member.TerminationDate = System.Convert.ToInt32 (xmlReader.Value);
						xmlReader.Read ();
						break;
					case "Status":
						xmlReader.Read ();
						member.Status = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "StatusDescription":
							xmlReader.Read ();
							member.StatusDescription = xmlReader.Value;
							xmlReader.Read ();
							break;
                    case "NewBusinessStep":
                        xmlReader.Read();
                        member.NewBusinessStepDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IsNTU":
						xmlReader.Read ();
						member.IsNTU = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Email":
						xmlReader.Read ();
						member.Email = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ContactTelephone":
						xmlReader.Read ();
						member.ContactTelephone = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "CellPhoneNo":
						xmlReader.Read ();
						member.CellPhone = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "Dependants":
						if (xmlReader.IsStartElement ()) {    
							// MembershipNumber has to be read before this point here as well, or
							// the dependants take the number member held on entry.
							LoadDependants (xmlReader, "Dependants", member.MemberNumber, member, dependants);
						}
						break;
					case "PhysicalAddress":
						if (xmlReader.IsStartElement ()) {
							LoadMemberPhysicalAddress (xmlReader, "PhysicalAddress", member);
						}
						break;
					case "PostalAddress":
						if (xmlReader.IsStartElement ()) {
							LoadMemberPostalAddress (xmlReader, "PostalAddress", member);
						}
						break;
					case "ContributionsBankDetails":
						if (xmlReader.IsStartElement ()) {
							LoadMemberContributionBankDetails (xmlReader, "ContributionsBankDetails", member);
						}
						break;
					case "ClaimsRefundBankDetails":
						if (xmlReader.IsStartElement ()) {
							LoadMemberClaimsRefundBankDetails (xmlReader, "ClaimsRefundBankDetails", member);
						}
						break;
					case "ContactTelephoneInvalid":
						xmlReader.Read ();
						member.ContactTelephoneInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "CellPhoneNoInvalid":
						xmlReader.Read ();
						member.CellPhoneInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "EmailInvalid":
						xmlReader.Read ();
						member.EmailInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PhysicalAddressInvalid":
						xmlReader.Read ();
						member.PhysicalAddressInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "PostalAddressInvalid":
						xmlReader.Read ();
						member.PostalAddressInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ContributionsBankDetailsInvalid":
						xmlReader.Read ();
						member.ContributionsBankDetailsInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "ClaimsRefundBankDetailsInvalid":
						xmlReader.Read ();
						member.ClaimsRefundBankDetailsInvalid = xmlReader.Value;
						xmlReader.Read ();
						break;
					case "OutstandingRequirements":
						// An empty <OutstandingRequirements/> is skipped without calling the
						// loader, so outstandingRequirements gains nothing from it.
						if (xmlReader.IsStartElement () && !xmlReader.IsEmptyElement) {
							// Receives member.MemberNumber as read so far, so the order of
							// elements matters here just as for Dependants.
							SyncOutstandingRequirements.LoadOutstandingRequirements (xmlReader, "OutstandingRequirements", member.MemberNumber, outstandingRequirements);
						}
						break;
					case "BenefitsBrochureURL":
						xmlReader.Read ();
						member.BenefitsBrochureURL = xmlReader.Value;
						xmlReader.Read ();
						break;
                    default:
						if (xmlReader.Name == closingTag) {
							more = false;
						}
						break;
				}
			}
		}

        /// <summary>
        /// Scans the Dependants block and builds one Dependant for each Dependant start tag,
        /// numbering them in document order: three Dependant children get DependantOrder 1, 2 and
        /// 3. Nodes with other names are passed over, and the loop returns at the first node named
        /// closingTag.
        /// </summary>
        private static void LoadDependants(XmlReader xmlReader, string closingTag, string memberNumber, Member member, IList<Dependant> dependants)
		{
			bool more = true;
			int dependantOrder = 0;

			while (more && xmlReader.Read())
			{
				// The </Dependant> end tags never arrive here, because LoadDependant stops on them
				// and the next Read steps past.
				if (xmlReader.Name == "Dependant") 
				{
					if (xmlReader.IsStartElement ()) {
						dependantOrder = dependantOrder + 1;	

						Dependant dependant = new Dependant ();
						// These two values are set before LoadDependant runs, and no element it
						// reads replaces them.
						dependant.MemberNumber = memberNumber;
						dependant.DependantOrder = dependantOrder;

						LoadDependant (xmlReader, "Dependant", memberNumber, dependant);

						// A dependant of type "H" has its title, names, ID number, birth date and
						// gender copied onto member. If several have that type, the last one read
						// wins; if none has it, these member fields keep their previous values.
						if (dependant.DependantType == "H") {
							member.Title = dependant.Title;
							member.Forename = dependant.Forename;
                            member.MiddleName = dependant.MiddleName;
                            member.Surname = dependant.Surname;
							member.IDNumber = dependant.IDNumber;
							member.BirthDate = dependant.BirthDate;
							member.Gender = dependant.Gender;
						}
						// Every dependant is added, including the one whose details were copied
						// onto member.
						dependants.Add (dependant);
					}
				} 
				else if (xmlReader.Name == closingTag) {
					more = false;
				}
			}
		}

        /// <summary>
        /// Fills one Dependant from the nodes up to the first one named closingTag, normally its
        /// &lt;/Dependant&gt; end tag. Next-of-kin and address blocks go to their own loaders. That
        /// is why Relationship, Email and ContactTelephone inside NextOfKin do not overwrite the
        /// dependant's own fields of the same names.
        /// </summary>
        private static void LoadDependant(XmlReader xmlReader, string closingTag, string memberNumber, Dependant dependant)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "DependantNo":
					xmlReader.Read ();
					// Like every Convert.ToInt32 call in this loader, this throws FormatException
					// on empty or non-numeric text, and the exception ends the whole member load.
					dependant.DependantNo = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "DependantNumber":
					xmlReader.Read ();
					dependant.DependantNumber = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "DependantType":
					xmlReader.Read ();
					dependant.DependantType = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "IdType":
					xmlReader.Read ();
					dependant.IDType = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "IdNumber":
					xmlReader.Read ();
					dependant.IDNumber = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Title":
					xmlReader.Read ();
					dependant.Title = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "FirstName":
					xmlReader.Read ();
                    dependant.Forename = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "MiddleName":
					// This guard keeps a self-closing <MiddleName/> from being read like a text
					// element. Without it, the two Reads would land inside the following element
					// and shift every later field out of step. MiddleName then keeps its previous
					// value.
					if (xmlReader.IsEmptyElement)
						break;
					xmlReader.Read ();
					dependant.MiddleName = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Surname":
					xmlReader.Read ();
					dependant.Surname = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Birthdate":
					xmlReader.Read ();
					dependant.BirthDate = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "Gender":
					xmlReader.Read ();
					dependant.Gender = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Relationship":
					xmlReader.Read ();
					dependant.Relationship = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "JoinDate":
					xmlReader.Read ();
					dependant.CommencementDate = System.Convert.ToInt32(xmlReader.Value);
					xmlReader.Read ();
					break;
				case "Status":
					xmlReader.Read ();
					dependant.Status = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "BenefitStartDate":
					xmlReader.Read ();
					dependant.BenefitStartDate = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "TerminationDate":
					if (xmlReader.IsEmptyElement)
						break;
					xmlReader.Read ();
					dependant.TerminationDate = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "WaitingPeriod":
					xmlReader.Read ();
					dependant.WaitingPeriod = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "IsActiveAuths":
					xmlReader.Read ();
					dependant.IsActiveAuths = xmlReader.Value;
					xmlReader.Read ();
					break;
					case "NextOfKin":
					// LoadDependantNextOfKin reads on until the node named NextOfKin, so the
					// children of this block never reach this switch.
					if (xmlReader.IsStartElement ()) {
						LoadDependantNextOfKin (xmlReader, "NextOfKin", dependant);
					}
					break;
				case "Email":
					xmlReader.Read ();
					dependant.Email = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ContactTelephone":
					xmlReader.Read ();
					dependant.ContactTelephone = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "CellPhoneNo":
					xmlReader.Read ();
					dependant.CellPhone = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ContactTelephoneInvalid":
					xmlReader.Read ();
					dependant.ContactTelephoneInvalid = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "CellPhoneNoInvalid":
					xmlReader.Read ();
					dependant.CellPhoneInvalid = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "EmailInvalid":
					xmlReader.Read ();
					dependant.EmailInvalid = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ProfilePictureDocumentNumber":
					xmlReader.Read ();
					// This number later names the picture's folder and file in
					// LoadProfilePictures.
					dependant.ProfilePictureDocumentNumber = System.Convert.ToInt32 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "PhysicalAddressInvalid":
					xmlReader.Read ();
					dependant.PhysicalAddressInvalid = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "PostalAddressInvalid":
					xmlReader.Read ();
					dependant.PostalAddressInvalid = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "PhysicalAddress":
					// The dependant's physical address is read by its own loader, so its Line1 to
					// Line4 never collide with the postal block.
					if (xmlReader.IsStartElement ()) {
						LoadDependantPhysicalAddress (xmlReader, "PhysicalAddress", dependant);
					}
					break;
				case "PostalAddress":
					if (xmlReader.IsStartElement ()) {
						LoadDependantPostalAddress (xmlReader, "PostalAddress", dependant);
					}
					break;
				default:
					// Unknown elements fall through here, and their children can still match the
					// cases above.
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Copies Line1 to Line4 and Postcode into the member's physical address fields until the
        /// closing tag. Lines missing from the XML keep their previous values.
        /// </summary>
        private static void LoadMemberPhysicalAddress(XmlReader xmlReader, string closingTag, Member member)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "Line1":
					xmlReader.Read ();
					member.PhysicalAddressLine1 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line2":
					xmlReader.Read ();
					member.PhysicalAddressLine2 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line3":
					xmlReader.Read ();
					member.PhysicalAddressLine3 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line4":
					xmlReader.Read ();
					member.PhysicalAddressLine4 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Postcode":
					xmlReader.Read ();
					member.PhysicalAddressCode = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Mirrors the physical address loader but writes the postal fields. Only the method chosen
        /// by the caller decides which set a Line1 lands in.
        /// </summary>
        private static void LoadMemberPostalAddress(XmlReader xmlReader, string closingTag, Member member)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "Line1":
					xmlReader.Read ();
					member.PostalAddressLine1 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line2":
					xmlReader.Read ();
					member.PostalAddressLine2 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line3":
					xmlReader.Read ();
					member.PostalAddressLine3 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line4":
					xmlReader.Read ();
					member.PostalAddressLine4 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Postcode":
					xmlReader.Read ();
					member.PostalAddressCode = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Reads the NextOfKin block into the dependant's NOK fields. Only Name, Relationship,
        /// Email and ContactTelephone are kept; any other child passes through default.
        /// </summary>
        private static void LoadDependantNextOfKin(XmlReader xmlReader, string closingTag, Dependant dependant)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "Name":
					xmlReader.Read ();
					dependant.NOKName = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Relationship":
					xmlReader.Read ();
					dependant.NOKRelationship = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Email":
					xmlReader.Read ();
					dependant.NOKEmail = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ContactTelephone":
					xmlReader.Read ();
					dependant.NOKContactTelephone = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Fills the dependant's physical address fields from the block and stops at its closing
        /// tag, leaving the reader on that end tag.
        /// </summary>
        private static void LoadDependantPhysicalAddress(XmlReader xmlReader, string closingTag, Dependant dependant)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "Line1":
					xmlReader.Read ();
					dependant.PhysicalAddressLine1 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line2":
					xmlReader.Read ();
					dependant.PhysicalAddressLine2 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line3":
					xmlReader.Read ();
					dependant.PhysicalAddressLine3 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line4":
					xmlReader.Read ();
					dependant.PhysicalAddressLine4 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Postcode":
					xmlReader.Read ();
					dependant.PhysicalAddressCode = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Same as the dependant physical address loader but writes the postal fields.
        /// </summary>
        private static void LoadDependantPostalAddress(XmlReader xmlReader, string closingTag, Dependant dependant)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "Line1":
					xmlReader.Read ();
					dependant.PostalAddressLine1 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line2":
					xmlReader.Read ();
					dependant.PostalAddressLine2 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line3":
					xmlReader.Read ();
					dependant.PostalAddressLine3 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Line4":
					xmlReader.Read ();
					dependant.PostalAddressLine4 = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Postcode":
					xmlReader.Read ();
					dependant.PostalAddressCode = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Bank name, branch code, account number and account type are kept as the raw text, so
        /// leading zeros in branch or account numbers survive.
        /// </summary>
        private static void LoadMemberContributionBankDetails(XmlReader xmlReader, string closingTag, Member member)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "BankName":
					xmlReader.Read ();
					member.ContributionsBank = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "BranchCode":
					xmlReader.Read ();
					member.ContributionsBranch = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "AccountNumber":
					xmlReader.Read ();
					member.ContributionsAccount = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "AccountType":
					xmlReader.Read ();
					member.ContributionsAccountType = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

        /// <summary>
        /// Writes the claims-refund fields from a block whose child names match the contribution
        /// block; closingTag keeps the two apart.
        /// </summary>
        private static void LoadMemberClaimsRefundBankDetails(XmlReader xmlReader, string closingTag, Member member)
		{
			bool more = true;

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name) {
				case "BankName":
					xmlReader.Read ();
					member.ClaimsRefundBank = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "BranchCode":
					xmlReader.Read ();
					member.ClaimsRefundBranch = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "AccountNumber":
					xmlReader.Read ();
					member.ClaimsRefundAccount = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "AccountType":
					xmlReader.Read ();
					member.ClaimsRefundAccountType = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					if (xmlReader.Name == closingTag) {
						more = false;
					}
					break;
				}
			}
		}

		//delete member data
        public static void DeleteData(string memberNumber)
        {
            // Each table is read in full and then deleted one row per repository call, so the
            // number of calls grows with the row count. The removal does not depend on which
            // member is being loaded.
            IList<Member> members = MedaidRepository.GetMembers();
            for (int i = 0; i < members.Count; i++)
            {
                MedaidRepository.DeleteMember(members[i]);
            }

            // Claims and payments are cleared by a single call each rather than row by row.
            MedaidRepository.DeleteAllClaims();
            MedaidRepository.DeletePayments();

            IList<Dependant> dependants = MedaidRepository.GetDependants();
            for (int i = 0; i < dependants.Count; i++)
            {
                MedaidRepository.DeleteDependant(dependants[i]);
            }

            IList<Benefit> benefits = MedaidRepository.GetBenefits();
            for (int i = 0; i < benefits.Count; i++)
            {
                MedaidRepository.DeleteBenefit(benefits[i]);
            }

            IList<Authorisation> authorisations = MedaidRepository.GetAuthorisations();
            for (int i = 0; i < authorisations.Count; i++)
            {
                MedaidRepository.DeleteAuthorisation(authorisations[i]);
            }

            IList<UnderwritingExclusion> underwritingExclusions = MedaidRepository.GetUnderwritingExclusions();
            for (int i = 0; i < underwritingExclusions.Count; i++)
            {
                MedaidRepository.DeleteUnderwritingExclusion(underwritingExclusions[i]);
            }

            IList<Enquiry> enquiries = MedaidRepository.GetEnquiries();
            for (int i = 0; i < enquiries.Count; i++)
            {
                MedaidRepository.DeleteEnquiry(enquiries[i]);
            }

            IList<AuthorisationDiagnosis> authorisationDiagnosis = MedaidRepository.GetAuthorisationDiagnoses();
            for (int i = 0; i < authorisationDiagnosis.Count; i++)
            {
                MedaidRepository.DeleteAuthorisationDiagnosis(authorisationDiagnosis[i]);
            }

            IList<SavingsBalances> savingsBalances = MedaidRepository.GetSavingsBalances();
            for (int i = 0; i < savingsBalances.Count; i++)
            {
                MedaidRepository.DeleteSavingsBalances(savingsBalances[i]);
            }

            IList<AuthorisationProcedure> authorisationProcedures = MedaidRepository.GetAuthorisationProcedures();
            for (int i = 0; i < authorisationProcedures.Count; i++)
            {
                MedaidRepository.DeleteAuthorisationProcedure(authorisationProcedures[i]);
            }

            IList<Discipline> disciplines = MedaidRepository.GetDisciplines();
            for (int i = 0; i < disciplines.Count; i++)
            {
                MedaidRepository.DeleteDiscipline(disciplines[i]);
            }

            // Tariffs are cleared here and again in InsertCommonData, which LoadMember calls right
            // after this method.
            IList<Tariff> tariffs = MedaidRepository.GetTariffs();
            for (int i = 0; i < tariffs.Count; i++)
            {
                MedaidRepository.DeleteTariff(tariffs[i]);
            }

            // Contact details are the last table cleared.
            IList<ContactDetail> contactDetails = MedaidRepository.getContactDetails();
            for (int i = 0; i < contactDetails.Count; i++)
            {
                MedaidRepository.DeleteContactDetail(contactDetails[i]);
            }
        }

        /// <summary>
        /// Removes one member's rows. The member row goes first, by number, and feed items are then
        /// fetched with the member number and the "D" argument. For each dependant, its benefits
        /// go, then each authorisation's diagnoses and procedures, then the authorisation itself,
        /// and only after that the dependant. Enquiries and savings balances follow.
        /// </summary>
        public static void DeleteDataForMember(string memberNumber)
        {
            MedaidRepository.DeleteMember(memberNumber);

            IList<FeedItem> feedItems = MedaidRepository.GetFeed(memberNumber, "D");
            for (int i = 0; i < feedItems.Count; i++)
            {
                MedaidRepository.DeleteFeedItem(feedItems[i]);
            }

            IList<Dependant> dependants = MedaidRepository.GetDependants(memberNumber);
            for (int i = 0; i < dependants.Count; i++)
            {
                // Benefits and authorisations are looked up by member number plus DependantNo, so
                // a dependant with no such rows just leaves these loops empty.
                IList<Benefit> benefits = MedaidRepository.GetBenefits(memberNumber, dependants[i].DependantNo);
                for (int j = 0; j < benefits.Count; j++)
                {
                    MedaidRepository.DeleteBenefit(benefits[j]);
                }

                IList<Authorisation> authorisations = MedaidRepository.GetAuthorisations(memberNumber, dependants[i].DependantNo);
                for (int j = 0; j < authorisations.Count; j++)
				{   
					// Diagnoses and procedures are fetched by AuthNumber and removed before the
					// authorisation row they belong to.
					IList<AuthorisationDiagnosis> authorisationDiagnoses = MedaidRepository.GetAuthorisationDiagnoses(authorisations[j].AuthNumber);
					for (int k = 0; k < authorisationDiagnoses.Count; k++)
					{
						MedaidRepository.DeleteAuthorisationDiagnosis(authorisationDiagnoses[k]);
					}
					IList<AuthorisationProcedure> authorisationProcedures = MedaidRepository.GetAuthorisationProcedures(authorisations[j].AuthNumber);
					for (int k = 0; k < authorisationProcedures.Count; k++)
					{
						MedaidRepository.DeleteAuthorisationProcedure(authorisationProcedures[k]);
					}

                    MedaidRepository.DeleteAuthorisation(authorisations[j]);
                }

                MedaidRepository.DeleteDependant(dependants[i]);
            }

            // Enquiries are fetched with the same "D" argument as the feed items.
            IList<Enquiry> enquiries = MedaidRepository.GetEnquiries(memberNumber, "D");
            for (int i = 0; i < enquiries.Count; i++)
            {
                MedaidRepository.DeleteEnquiry(enquiries[i]);
            }

			// Savings balances are removed for the whole member number in one call, after the
			// dependant loop.
			MedaidRepository.DeleteSavingsBalances (memberNumber);
        }

        /**
         * If the member number is present in the list passed as NewBusinessMembers..
         * return true..
         * 
         * */
        public static bool IsNewBusinessMember(Member member, IList<Member> NewBusinessMembers)
        {
            // Compares MemberNumber strings with ordinal equality and returns on the first match.
            // An empty list gives false, two null member numbers count as a match, and a null list
            // throws.
            foreach(Member mem in NewBusinessMembers)
            {
                if (member.MemberNumber == mem.MemberNumber)
                    return true;
            }

            return false;
        }

        public static void InsertCommonData()
        {
            // Products and tariffs are deleted one row per call. LoadMember and
            // LoadMemberForBroker both rely on this call to clear those two tables before reading.
            IList<Product> products = MedaidRepository.GetProducts();
            for (int i = 0; i < products.Count; i++)
            {
                MedaidRepository.DeleteProduct(products[i]);
            }

            IList<Tariff> tariffs = MedaidRepository.GetTariffs();
            for (int i = 0; i < tariffs.Count; i++)
            {
                MedaidRepository.DeleteTariff(tariffs[i]);
            }
        }

        public static void LoadProfilePictures(IList<Dependant> dependants, String rootDirectoryPath, HipService.ShowProgress progress, String memberNumber, String username, String password)
        {
            progress("START", "", null);

            Thread thread = new Thread(() =>
            {
                // The worker walks the caller's list while the caller carries on, so the list must
                // not change during the download; a List throws if it does.
                foreach (Dependant dependant in dependants)
                {
                    //File Path
                    String directoryPath = rootDirectoryPath + "/" + dependant.ProfilePictureDocumentNumber.ToString();
                    // Connectivity is checked for each dependant. Without it, that dependant is
                    // reported as a FAILURE and skipped, and the loop moves on.
                    if (!WebUtilities.IsConnectedToInternet())
                    {
                        progress("FAILURE", "No internet connection. Cannot complete request.", null);
                        continue;
                    }

                    // The folder is created before the download, so it exists even when the
                    // download fails.
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }

                    //File Info
                    try
                    {
                        // the picture's URL, asked for as the library's covers ask for theirs
                        SyncDocumentEncryption.DocumentURLRequest(memberNumber, "D", dependant.ProfilePictureDocumentNumber.ToString(), (status, message, returnedObject) => { if (status != "START") DocumentEncryption.storedURL = returnedObject as string; }, username, password);
                        // The URL is taken from the static DocumentEncryption.storedURL, which the
                        // callback above writes for every status except "START". The download uses
                        // whatever that shared field holds when this line runs.
                        String inputUrl = DocumentEncryption.storedURL;

                        byte[] fileData = null;
                        WebClient wc = new WebClient();
                        // DownloadData blocks this worker thread until the whole response is in
                        // memory. A null or malformed URL throws here and lands in the catch
                        // below.
                        fileData = wc.DownloadData(new Uri(inputUrl));

                        if (fileData != null && fileData.Length > 0)
                        {
                            String filePath;
                            // The extension comes from the response's content-type header; if
                            // GetFileExtension returns nothing, MapMimeTypeToFileExtension is used
                            // for the file name instead.
                            String fileExtension = WebProperties.GetFileExtension(wc.ResponseHeaders["content-type"]);
                            if (fileExtension != null && fileExtension.Length > 0)
                            {
                                // With document number 42 and extension "jpg", the file is
                                // <directoryPath>/42.jpg, under a folder that is also named 42.
                                filePath = Path.Combine(directoryPath, dependant.ProfilePictureDocumentNumber.ToString() + "." + fileExtension);
                            }
                            else
                            {
                                filePath = Path.Combine(directoryPath, dependant.ProfilePictureDocumentNumber.ToString() + "." + WebUtilities.MapMimeTypeToFileExtension(wc.ResponseHeaders["content-type"]));
                            }

                            Console.WriteLine("LoadProfilePictures - Writing File to " + filePath);
                            // WriteAllBytes replaces any earlier file of the same name, so
                            // downloading again overwrites the old picture.
                            File.WriteAllBytes(filePath, fileData);
                            dependant.ProfilePictureFileExtension = fileExtension;
                            dependant.ProfilePictureFilePath = filePath;
                            dependant.ProfilePictureMimeType = wc.ResponseHeaders["content-type"];

                            // The dependant row is updated only after the file has been written,
                            // so a stored path always points at a file this loop wrote.
                            MedaidRepository.UpdateDependant(dependant);
                        }
                    }
                    catch (Exception er)
                    {
                        // A failure for one dependant in the URL request, download, write or
                        // update is sent to error tracking when that is enabled. The dependant is
                        // then skipped without any progress call.
                        if (WebProperties.AppCenterErrorTracking)
                        {
                            AppCenterManager.TrackError(er, Errors.ErrorLoadDocument2, "");
                        }
                        continue;
                    }
                }

                // Sent once after the loop, whatever happened to individual dependants, including
                // any that were reported as FAILURE.
                progress("SUCCESS", "Files downloaded", null);
                
            });

            // The thread is a foreground thread by default, so it keeps running after this method
            // returns and can keep the process alive until every download ends.
            thread.Start();

            return;
        }

    }
}
