/*
 * Turns a member's XML section into a Member, its Dependant list and, in one overload, outstanding
 * requirements, and clears local repository data around each sync. The three public loaders share
 * the same field parsing but differ in what they clear first. The four-argument LoadMember runs
 * DeleteData and InsertCommonData, LoadMemberForBroker runs only InsertCommonData, and the
 * overload with outstandingRequirements clears nothing. Subsections go to private loaders that
 * stop on their own end tag and leave the shared reader there for the caller's next Read.
 * DeleteDataForMember clears one member's rows.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace WebSync
{
    public class SyncMember
    {
        #region public methods

        public SyncMember() { }

        /// <summary>
        /// Parses one member section into member and dependants after wiping local data. DeleteData
        /// and InsertCommonData run before the first Read, so the tables are already cleared even
        /// if parsing then throws. The method returns with the reader on the end tag named
        /// closingTag, or at the end of input.
        /// </summary>
        public static void LoadMember(XmlReader xmlReader,
            string closingTag, Member member, IList<Dependant> dependants)
        {
            bool inMember = true;

            // DeleteData gets member.MemberNumber as the caller set it, before the membership
            // number is read from the XML, and it clears every member in the repository.
            DeleteData(member.MemberNumber);
            // InsertCommonData deletes every product and tariff row before any XML is read.
            InsertCommonData();

            // The clone is a separate NumberFormatInfo, so the separator change below applies only
            // to this parse and not to the culture object that the rest of the app shares.
            NumberFormatInfo NfiSyncClaims = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();

            //Overide ugly MS default char value for NumberDecimalSeparator
            NfiSyncClaims.NumberDecimalSeparator = ".";

            // inMember turns false only at a node named closingTag; if that tag never comes,
            // reading runs to the end of the input.
            while (inMember && xmlReader.Read())
            {
                // Whitespace and text nodes have an empty Name, so they fall to default and are
                // ignored.
                switch (xmlReader.Name)
                {
                    // Each leaf case consumes three nodes: the start tag matched here, the text
                    // node reached by the first Read, and the end tag reached by the second Read.
                    // The loop's next Read then steps past that end tag, so every leaf element
                    // handled here is expected to carry text.
                    case "MembershipNumber":
                        xmlReader.Read();
                        // Convert.ToInt64 throws FormatException on non-numeric text and
                        // OverflowException beyond the long range. Either one leaves member partly
                        // filled, with the deletions above already done.
                        member.MemberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "PayerNumber":
                        xmlReader.Read();
                        member.PayerNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Product":
                        xmlReader.Read();
                        member.ProductNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProductName":
                        xmlReader.Read();
                        member.ProductName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Premium":
                        xmlReader.Read();
                        // Premium is stored as a whole number of hundredths, so "1234.56" parses
                        // to 1234.56 and becomes 123456. Convert.ToInt64 rounds a half to even:
                        // "12.345" gives 1234.5 and then 1234, while "12.355" gives 1235.5 and
                        // then 1236.
                        decimal mNfi = decimal.Parse(xmlReader.Value, NfiSyncClaims);
                        member.Premium = Convert.ToInt64(mNfi * 100);
                        xmlReader.Read();
                        break;
                    case "SelfPaying":
                        xmlReader.Read();
                        // SelfPaying, and IsNTU below, are kept as raw text with no conversion to
                        // bool.
                        member.SelfPaying = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "JoinDate":
                        xmlReader.Read();
                        // JoinDate and TerminationDate go through Convert.ToInt32, so text beyond
                        // the int range throws OverflowException, even though the number fields
                        // above accept long.
                        member.CommencementDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TerminationDate":
                        xmlReader.Read();
                        member.TerminationDate = Convert.ToInt32(xmlReader.Value);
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
                    // Dependants is handed off whole, so the JoinDate, Status and TerminationDate
                    // elements inside it never reach this switch, where they would overwrite the
                    // member's own fields.
                    case "Dependants":
                        // Only an opening tag starts the sub-loader. member.MemberNumber is passed
                        // as it stands at this point, so MembershipNumber must come before
                        // Dependants in the XML for the dependants to get the parsed number.
                        if (xmlReader.IsStartElement())
                            LoadDependants(xmlReader, "Dependants", member.MemberNumber, member, dependants);
                        break;
                    case "PhysicalAddress":
                        // Physical and postal addresses use the same child names, Line1 to
                        // Postcode. Each goes to its own loader, and the closing tag passed in
                        // marks where that section ends, so the values land in separate member
                        // fields.
                        if (xmlReader.IsStartElement())
                            LoadMemberPhysicalAddress(xmlReader, "PhysicalAddress", member);
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement())
                            LoadMemberPostalAddress(xmlReader, "PostalAddress", member);
                        break;
                    case "ContributionsBankDetails":
                        // Contribution and claims refund bank details share the child names
                        // BankName, BranchCode, AccountNumber and AccountType, so the loader
                        // chosen here decides which member fields they fill.
                        if (xmlReader.IsStartElement())
                            LoadMemberContributionBankDetails(xmlReader, "ContributionsBankDetails", member);
                        break;
                    case "ClaimsRefundBankDetails":
                        if (xmlReader.IsStartElement())
                            LoadMemberClaimsRefundBankDetails(xmlReader, "ClaimsRefundBankDetails", member);
                        break;
                    // Only this overload has a Policyholder case. In LoadMemberForBroker and in
                    // the overload with outstanding requirements, the element falls to default,
                    // its text is ignored and PolicyHolderNo keeps its earlier value.
                    case "Policyholder":
                        if (xmlReader.IsStartElement())
                        {
                            // Unlike the other leaf cases, this Read pair sits under
                            // IsStartElement, so it runs only from the opening tag.
                            xmlReader.Read();
                            member.PolicyHolderNo = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "ContactTelephoneInvalid":
                        xmlReader.Read();
                        // The ...Invalid flags are copied as raw strings, with no parsing or
                        // checking here.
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
                        // Elements without a case are passed over node by node, so their children
                        // are still matched against the cases above. closingTag must not equal any
                        // case name, or this test never sees it.
                        if (xmlReader.Name == closingTag)
                            inMember = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Parses the same member fields as the four-argument LoadMember, apart from the
        /// Policyholder case. It clears only products and tariffs first and leaves existing
        /// members, dependants and claims in the repository.
        /// </summary>
        public static void LoadMemberForBroker(long memberNumber, XmlReader xmlReader,
            string closingTag, Member member, IList<Dependant> dependants)
        {
            bool inMember = true;


            // Only InsertCommonData runs here, so member rows from earlier calls stay in place.
            InsertCommonData();

            NumberFormatInfo NfiSyncClaims = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();

            //Overide ugly MS default char value for NumberDecimalSeparator
            NfiSyncClaims.NumberDecimalSeparator = ".";

            // The loop and its cases match LoadMember's, so a change to the field parsing has to
            // be repeated in all three loaders.
            while (inMember && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MembershipNumber":
                        xmlReader.Read();
                        member.MemberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "PayerNumber":
                        xmlReader.Read();
                        member.PayerNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Product":
                        xmlReader.Read();
                        member.ProductNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProductName":
                        xmlReader.Read();
                        member.ProductName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Premium":
                        xmlReader.Read();
                        decimal mNfi = decimal.Parse(xmlReader.Value, NfiSyncClaims);
                        // This is the same hundredths conversion as in LoadMember: "99.99" becomes
                        // 9999.
                        member.Premium = Convert.ToInt64(mNfi * 100);
                        xmlReader.Read();
                        break;
                    case "SelfPaying":
                        xmlReader.Read();
                        member.SelfPaying = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "JoinDate":
                        xmlReader.Read();
                        member.CommencementDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TerminationDate":
                        xmlReader.Read();
                        member.TerminationDate = Convert.ToInt32(xmlReader.Value);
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
                        // As in LoadMember, MembershipNumber must be read before Dependants, or
                        // the dependants carry whatever MemberNumber member held on entry.
                        if (xmlReader.IsStartElement())
                            LoadDependants(xmlReader, "Dependants", member.MemberNumber, member, dependants);
                        break;
                    case "PhysicalAddress":
                        if (xmlReader.IsStartElement())
                            LoadMemberPhysicalAddress(xmlReader, "PhysicalAddress", member);
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement())
                            LoadMemberPostalAddress(xmlReader, "PostalAddress", member);
                        break;
                    case "ContributionsBankDetails":
                        if (xmlReader.IsStartElement())
                            LoadMemberContributionBankDetails(xmlReader, "ContributionsBankDetails", member);
                        break;
                    case "ClaimsRefundBankDetails":
                        if (xmlReader.IsStartElement())
                            LoadMemberClaimsRefundBankDetails(xmlReader, "ClaimsRefundBankDetails", member);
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
                            inMember = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the member fields without clearing any repository data and also collects
        /// outstanding requirements; there is no Policyholder case. It returns with the reader on
        /// the closingTag end tag, and it saves none of the parsed objects.
        /// </summary>
        public static void LoadMember(XmlReader xmlReader,
            string closingTag, Member member, IList<Dependant> dependants, IList<OutstandingRequirement> outstandingRequirements)
        {
            bool inMember = true;

            NumberFormatInfo NfiSyncClaims = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();

            //Overide ugly MS default char value for NumberDecimalSeparator
            NfiSyncClaims.NumberDecimalSeparator = ".";

            // No DeleteData or InsertCommonData call comes before this loop, so whatever the
            // repository already held stays.
            while (inMember && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MembershipNumber":
                        xmlReader.Read();
                        member.MemberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "PayerNumber":
                        xmlReader.Read();
                        member.PayerNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Product":
                        xmlReader.Read();
                        member.ProductNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProductName":
                        xmlReader.Read();
                        member.ProductName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Premium":
                        xmlReader.Read();
                        decimal mNfi = decimal.Parse(xmlReader.Value, NfiSyncClaims);
                        member.Premium = Convert.ToInt64(mNfi * 100);
                        xmlReader.Read();
                        break;
                    case "SelfPaying":
                        xmlReader.Read();
                        member.SelfPaying = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "JoinDate":
                        xmlReader.Read();
                        member.CommencementDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TerminationDate":
                        xmlReader.Read();
                        member.TerminationDate = Convert.ToInt32(xmlReader.Value);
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
                            LoadDependants(xmlReader, "Dependants", member.MemberNumber, member, dependants);
                        break;
                    case "PhysicalAddress":
                        if (xmlReader.IsStartElement())
                            LoadMemberPhysicalAddress(xmlReader, "PhysicalAddress", member);
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement())
                            LoadMemberPostalAddress(xmlReader, "PostalAddress", member);
                        break;
                    case "ContributionsBankDetails":
                        if (xmlReader.IsStartElement())
                            LoadMemberContributionBankDetails(xmlReader, "ContributionsBankDetails", member);
                        break;
                    case "ClaimsRefundBankDetails":
                        if (xmlReader.IsStartElement())
                            LoadMemberClaimsRefundBankDetails(xmlReader, "ClaimsRefundBankDetails", member);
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
                    case "OutstandingRequirements":
                        // An empty <OutstandingRequirements/> has no children and no end tag, so
                        // it is skipped here and the list is left unchanged.
                        if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                            SyncOutstandingRequirements.LoadOutstandingRequirements(xmlReader, "OutstandingRequirements", member.MemberNumber, outstandingRequirements);
                        break;
                    case "BenefitsBrochureURL":
                        xmlReader.Read();
                        member.BenefitsBrochureURL = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            inMember = false;
                        break;
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads each Dependant child into a new Dependant and appends it to dependants; it stops
        /// on the end tag named closingTag. A dependant whose type is "H" also supplies the
        /// member's name, ID number, birth date and gender.
        /// </summary>
        private static void LoadDependants(XmlReader xmlReader, string closingTag, long memberNumber,
            Member member, IList<Dependant> dependants)
        {
            bool inDependants = true;
            // order starts at 0 on each call, so the numbering restarts at 1 for every Dependants
            // section.
            int order = 0;

            // Each Dependant's content is consumed by LoadDependant, so between dependants this
            // loop meets only whitespace, unknown elements and the closing tag.
            while (inDependants && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Dependant":
                        if (xmlReader.IsStartElement())
                        {
                            // With three Dependant elements, DependantOrder becomes 1, 2 and 3 in
                            // document order; IsStartElement keeps an end tag named Dependant from
                            // being counted.
                            order++;

                            Dependant dependant = new Dependant();

                            // MemberNumber and DependantOrder are set before LoadDependant, which
                            // has no case for either, so nothing in the XML can change them.
                            dependant.MemberNumber = memberNumber;
                            dependant.DependantOrder = order;

                            LoadDependant(xmlReader, "Dependant", memberNumber, dependant);

                            // The comparison is exact text, so case and spacing matter. With
                            // several "H" dependants the last one's details win; with none, these
                            // member fields keep whatever they held.
                            if (dependant.DependantType == "H")
                            {
                                member.Forename = dependant.Forename;
                                member.MiddleName = dependant.MiddleName;
                                member.Surname = dependant.Surname;
                                member.IDNumber = dependant.IDNumber;
                                member.BirthDate = dependant.BirthDate;
                                member.Gender = dependant.Gender;
                            }

                            // The dependant is added only after it has been read in full, so an
                            // exception in LoadDependant keeps it out of the list.
                            dependants.Add(dependant);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            inDependants = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills one Dependant from its child elements and returns with the reader on the end tag
        /// named closingTag.
        /// </summary>
        private static void LoadDependant(XmlReader xmlReader, string closingTag,
            long memberNumber, Dependant dependant)
        {
            bool inDependant = true;

            while (inDependant && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DependantNo":
                        xmlReader.Read();
                        // DependantNo, Birthdate, JoinDate and WaitingPeriod go through
                        // Convert.ToInt32, which throws FormatException on non-numeric text and
                        // OverflowException outside the int range.
                        dependant.DependantNo = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DependantType":
                        xmlReader.Read();
                        dependant.DependantType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IdType":
                        xmlReader.Read();
                        dependant.IDType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IdNumber":
                        xmlReader.Read();
                        dependant.IDNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "FirstName":
                        xmlReader.Read();
                        dependant.Forename = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "MiddleName":
                        // MiddleName, and TerminationDate below, may come as empty elements with
                        // no text or end tag. Reading on would take the next sibling, so these
                        // cases break and keep the previous value.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        dependant.MiddleName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Surname":
                        xmlReader.Read();
                        dependant.Surname = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Birthdate":
                        xmlReader.Read();
                        dependant.BirthDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Gender":
                        xmlReader.Read();
                        dependant.Gender = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Relationship":
                        xmlReader.Read();
                        dependant.Relationship = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "JoinDate":
                        xmlReader.Read();
                        dependant.CommencementDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Status":
                        xmlReader.Read();
                        dependant.Status = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "TerminationDate":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        dependant.TerminationDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "WaitingPeriod":
                        xmlReader.Read();
                        dependant.WaitingPeriod = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "IsActiveAuths":
                        xmlReader.Read();
                        dependant.IsActiveAuths = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // As in the other loaders, closingTag must differ from every case name for
                        // this test to end the loop.
                        if (xmlReader.Name == closingTag)
                            inDependant = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies Line1, Line2, Line3 and Postcode into the member's physical address fields and
        /// stops on the end tag named closingTag; a child that is absent leaves its field
        /// unchanged.
        /// </summary>
        private static void LoadMemberPhysicalAddress(XmlReader xmlReader, string closingTag, Member member)
        {
            bool inPhysicalAddress = true;

            while (inPhysicalAddress && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Line1":
                        xmlReader.Read();
                        member.PhysicalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        xmlReader.Read();
                        member.PhysicalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        xmlReader.Read();
                        member.PhysicalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        xmlReader.Read();
                        member.PhysicalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            inPhysicalAddress = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors the physical address loader but writes to the postal fields; only the closing
        /// tag passed in tells the two sections apart.
        /// </summary>
        private static void LoadMemberPostalAddress(XmlReader xmlReader, string closingTag, Member member)
        {
            bool inPostalAddress = true;

            while (inPostalAddress && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Line1":
                        xmlReader.Read();
                        member.PostalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        xmlReader.Read();
                        member.PostalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        xmlReader.Read();
                        member.PostalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        xmlReader.Read();
                        member.PostalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            inPostalAddress = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the contribution bank name, branch code, account number and account type as plain
        /// strings, stopping on the end tag named closingTag.
        /// </summary>
        private static void LoadMemberContributionBankDetails(XmlReader xmlReader, string closingTag, Member member)
        {
            bool inContributionBank = true;

            while (inContributionBank && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "BankName":
                        xmlReader.Read();
                        member.ContributionsBank = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BranchCode":
                        xmlReader.Read();
                        member.ContributionsBranch = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountNumber":
                        xmlReader.Read();
                        member.ContributionsAccount = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountType":
                        xmlReader.Read();
                        member.ContributionsAccountType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            inContributionBank = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same child names as the contribution loader but writes to the claims refund
        /// fields.
        /// </summary>
        private static void LoadMemberClaimsRefundBankDetails(XmlReader xmlReader, string closingTag, Member member)
        {
            bool inClaimsRefundBank = true;

            while (inClaimsRefundBank && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "BankName":
                        xmlReader.Read();
                        member.ClaimsRefundBank = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BranchCode":
                        xmlReader.Read();
                        member.ClaimsRefundBranch = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountNumber":
                        xmlReader.Read();
                        member.ClaimsRefundAccount = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountType":
                        xmlReader.Read();
                        member.ClaimsRefundAccountType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            inClaimsRefundBank = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the local repository table by table. Each list comes from a getter called without
        /// a filter, and its entries are deleted one at a time. Every member, dependant, benefit,
        /// authorisation, exclusion, enquiry, diagnosis, savings balance, procedure, discipline,
        /// tariff and contact detail goes, along with all claims and payments.
        /// </summary>
        public static void DeleteData(long memberNumber)
        {
            // Each table is cleared in the same two steps: fetch the full list, then delete its
            // entries one by one. An empty table simply skips its loop.
            IList<Member> members;
            members = MedaidRepository.GetMembers();

            for (int i = 0; i < members.Count; i++)
                MedaidRepository.DeleteMember(members[i]);

            // Claims and payments are cleared with single calls rather than row by row.
            MedaidRepository.DeleteAllClaims();
            MedaidRepository.DeletePayments();

            IList<Dependant> dependants;

            dependants = MedaidRepository.GetDependants();

            for (int i = 0; i < dependants.Count; i++)
                MedaidRepository.DeleteDependant(dependants[i]);

            IList<Benefit> benefits;

            benefits = MedaidRepository.GetBenefits();

            for (int i = 0; i < benefits.Count; i++)
                MedaidRepository.DeleteBenefit(benefits[i]);

            IList<Authorisation> auths;

            auths = MedaidRepository.GetAuthorisations();

            for (int i = 0; i < auths.Count; i++)
                MedaidRepository.DeleteAuthorisation(auths[i]);

            IList<UnderwritingExclusion> uws;

            uws = MedaidRepository.GetUnderwritingExclusions();

            for (int i = 0; i < uws.Count; i++)
                MedaidRepository.DeleteUnderwritingExclusion(uws[i]);

            IList<Enquiry> enquiries;

            enquiries = MedaidRepository.GetEnquiries();

            for (int i = 0; i < enquiries.Count; i++)
                MedaidRepository.DeleteEnquiry(enquiries[i]);

            IList<AuthorisationDiagnosis> authDiags;

            authDiags = MedaidRepository.GetAuthorisationDiagnoses();

            for (int i = 0; i < authDiags.Count; i++)
                MedaidRepository.DeleteAuthorisationDiagnosis(authDiags[i]);

            IList<SavingsBalances> savingsBalances;

            savingsBalances = MedaidRepository.GetSavingsBalances();
            for (int i = 0; i < savingsBalances.Count; i++)
                MedaidRepository.DeleteSavingsBalances(savingsBalances[i]);

            IList<AuthorisationProcedure> authProcs;

            authProcs = MedaidRepository.GetAuthorisationProcedures();

            for (int i = 0; i < authProcs.Count; i++)
                MedaidRepository.DeleteAuthorisationProcedure(authProcs[i]);

            IList<Discipline> disciplines;

            disciplines = MedaidRepository.GetDisciplines();

            for (int i = 0; i < disciplines.Count; i++)
                MedaidRepository.DeleteDiscipline(disciplines[i]);

            IList<Tariff> tariffs;

            tariffs = MedaidRepository.GetTariffs();

            for (int i = 0; i < tariffs.Count; i++)
                MedaidRepository.DeleteTariff(tariffs[i]);

            IList<ContactDetail> contactDetails;

            contactDetails = MedaidRepository.getContactDetails();

            for (int i = 0; i < contactDetails.Count; i++)
                MedaidRepository.DeleteContactDetail(contactDetails[i]);
        }

        /// <summary>
        /// Removes one member's local data: the member row, the feed items and enquiries stored
        /// under memberNumber with "M", each dependant with its benefits and authorisations, and
        /// the savings balances. Other members' rows stay.
        /// </summary>
        public static void DeleteDataForMember(long memberNumber)
        {
            // The member row is deleted by number first; everything after it is found through
            // memberNumber, not through that row.
            MedaidRepository.DeleteMember(memberNumber);

            // delete the feed info
            IList<FeedItem> feedItems;
            feedItems = MedaidRepository.GetFeed(memberNumber, "M");
            for (int j = 0; j < feedItems.Count; j++)
                MedaidRepository.DeleteFeedItem(feedItems[j]);

            IList<Dependant> dependants;

            // GetDependants is filtered by memberNumber here, unlike the unfiltered call in
            // DeleteData.
            dependants = MedaidRepository.GetDependants(memberNumber);

            for (int i = 0; i < dependants.Count; i++)
            {
                IList<Benefit> benefits;

                // Benefits and authorisations are reached only through the member's dependants, by
                // member number and DependantNo. Any whose dependant isn't returned by
                // GetDependants stay.
                benefits = MedaidRepository.GetBenefits(memberNumber, dependants[i].DependantNo);
                for (int j = 0; j < benefits.Count; j++)
                    MedaidRepository.DeleteBenefit(benefits[j]);

                IList<Authorisation> auths;

                auths = MedaidRepository.GetAuthorisations(memberNumber, dependants[i].DependantNo);

                for (int j = 0; j < auths.Count; j++)
                {
                    IList<AuthorisationDiagnosis> authDiags;

                    // Diagnoses and procedures are looked up by each authorisation's AuthNumber
                    // and deleted before the authorisation itself.
                    authDiags = MedaidRepository.GetAuthorisationDiagnoses(auths[j].AuthNumber);

                    for (int k = 0; k < authDiags.Count; k++)
                        MedaidRepository.DeleteAuthorisationDiagnosis(authDiags[k]);

                    IList<AuthorisationProcedure> authProcs;

                    authProcs = MedaidRepository.GetAuthorisationProcedures(auths[j].AuthNumber);

                    for (int k = 0; k < authProcs.Count; k++)
                        MedaidRepository.DeleteAuthorisationProcedure(authProcs[k]);

                    MedaidRepository.DeleteAuthorisation(auths[j]);
                }

                // The dependant row goes last, after everything that was found through its
                // DependantNo.
                MedaidRepository.DeleteDependant(dependants[i]);
            }
            IList<Enquiry> enquiries;
            enquiries = MedaidRepository.GetEnquiries(memberNumber, "M");

            for (int i = 0; i < enquiries.Count; i++)
                MedaidRepository.DeleteEnquiry(enquiries[i]);

            // Savings balances are deleted by member number rather than from a fetched list.
            MedaidRepository.DeleteSavingsBalances(memberNumber);
            
        }

        /// <summary>
        /// Returns true when any entry in NewBusinessMembers has the same MemberNumber as member,
        /// checking in list order and stopping at the first match. An empty list gives false, and a
        /// null list throws NullReferenceException from the foreach.
        /// </summary>
        public static bool IsNewBusinessMember(Member member, IList<Member> NewBusinessMembers)
        {
            foreach (Member newBusinessMember in NewBusinessMembers)
            {
                if (member.MemberNumber == newBusinessMember.MemberNumber)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes every product and every tariff in the repository, one row at a time. The
        /// four-argument LoadMember and LoadMemberForBroker call it before their first Read.
        /// </summary>
        public static void InsertCommonData()
        {
            IList<Product> products;

            products = MedaidRepository.GetProducts();

            for (int i = 0; i < products.Count; i++)
                MedaidRepository.DeleteProduct(products[i]);

            IList<Tariff> tariffs;

            tariffs = MedaidRepository.GetTariffs();

            for (int i = 0; i < tariffs.Count; i++)
                MedaidRepository.DeleteTariff(tariffs[i]);
        }
        #endregion
    }
}
