/*
 * Keeps fixed SOAP 1.1 response envelopes for a member health-cover service as public static
 * verbatim strings. There is one field per operation and, where the reply is per person, one field
 * per dependant. Each text is a whole envelope whose body holds one response element in a single
 * default namespace, opening with Result and ResultMessage. Nothing here parses, builds or chooses
 * between the texts; readers take a field by name. Every field is set once when the type is first
 * used, then shared by all readers in the process. The DependantNo values 0, 1 and 2 match the
 * three dependants in the login text.
 */
using System;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Only static members follow, so an instance carries no state and no field needs one to be
    /// read. The fields are public and neither readonly nor const, so any code may assign a new
    /// string. A static field has one copy per type in the application domain, so such an
    /// assignment replaces the text for every later reader, not just the caller. Line breaks inside
    /// each verbatim literal are stored as they are in the source file, so exact string comparisons
    /// depend on the file's line endings.
    /// </summary>
    public class SampleSoapResponses
    {
        /// <summary>
        /// Adds nothing to a plain object creation. If the type's static initializers have not run
        /// yet, they run first and fill every field below. The new object has no fields of its own
        /// to set.
        /// </summary>
        public SampleSoapResponses()
        {
        }

        /// <summary>
        /// The reply is a MemberResponse holding Member, FeedItems, SchemeContacts and
        /// SavingsBalances, in that order. Its Dependants list holds DependantNo 0, 1 and 2, the
        /// keys the per-dependant fields repeat. Optional children are simply left out: only the
        /// two document feed items carry DocumentNumber and DocumentMimeType, and card fields or
        /// ContactUsRequired appear on some ContactMethod entries only. CardOrder values 1 and 4
        /// each occur twice, so sorting by CardOrder leaves ties. Address methods fill Value
        /// through Value4 with gaps; the postal one skips Value3. The nine feed items run newest
        /// first by CreateDateTime.
        /// </summary>
        public static string login = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
  <S:Body>
    <MemberResponse xmlns=""http://branedex.co.za/hip/app"">
      <Result>SUCCESS</Result>
      <ResultMessage>Success</ResultMessage>
      <Member>
        <MembershipNumber>101577666</MembershipNumber>
        <Insurer>83</Insurer>
        <Product>169</Product>
        <ProductName>HIP_Demo</ProductName>
        <BenefitsBrochureURL>http://www.hip-demo.example/useruploads/files/2015_am_benefit_guide.pdf</BenefitsBrochureURL>
        <Premium>41711</Premium>
        <SelfPaying>Y</SelfPaying>
        <ContactTelephone>0315555556</ContactTelephone>
        <CellPhoneNo>0845555556</CellPhoneNo>
        <Email>JOE.SOAP@MAIL.EXAMPLE</Email>
        <JoinDate>20150101</JoinDate>
        <Status>Y</Status>
        <StatusDescription>ACTIVE</StatusDescription>
        <PhysicalAddress>
          <Line1>1 SAMPLE ROAD</Line1>
          <Line2>LA LUCIA RIDGE</Line2>
          <Line3>DURBAN</Line3>
          <Postcode>4321</Postcode>
        </PhysicalAddress>
        <PostalAddress>
          <Line1>1 SAMPLE ROAD</Line1>
          <Line2>LA LUCIA RIDGE</Line2>
          <Line3>DURBAN</Line3>
          <Postcode>4321</Postcode>
        </PostalAddress>
        <Dependants>
          <Dependant>
            <DependantNo>0</DependantNo>
            <DependantType>H</DependantType>
            <IdType>I</IdType>
            <IdNumber>8010170000000</IdNumber>
            <FirstName>JOE</FirstName>
            <Initials>J</Initials>
            <Surname>SOAP</Surname>
            <Birthdate>19801017</Birthdate>
            <Gender>M</Gender>
            <Title>MR</Title>
            <JoinDate>20150101</JoinDate>
            <Status>Y</Status>
            <WaitingPeriod>0</WaitingPeriod>
          </Dependant>
          <Dependant>
            <DependantNo>1</DependantNo>
            <DependantType>D</DependantType>
            <IdType>I</IdType>
            <IdNumber>8010100000000</IdNumber>
            <FirstName>SALLY</FirstName>
            <Initials>S</Initials>
            <Surname>SOAP</Surname>
            <Birthdate>19801010</Birthdate>
            <Gender>F</Gender>
            <Title>MRS</Title>
            <JoinDate>20150101</JoinDate>
            <Status>Y</Status>
            <WaitingPeriod>0</WaitingPeriod>
          </Dependant>
          <Dependant>
            <DependantNo>2</DependantNo>
            <DependantType>C</DependantType>
            <IdType>I</IdType>
            <IdNumber>0512290000000</IdNumber>
            <FirstName>TIM</FirstName>
            <Initials>t</Initials>
            <Surname>SOAP</Surname>
            <Birthdate>20051229</Birthdate>
            <Gender>M</Gender>
            <Title>MR</Title>
            <JoinDate>20150101</JoinDate>
            <Status>Y</Status>
            <WaitingPeriod>0</WaitingPeriod>
          </Dependant>
        </Dependants>
      </Member>
      <FeedItems>
        <FeedItem>
          <ItemId>19130890</ItemId>
          <ItemType>document</ItemType>
          <ItemName>Billing Statement</ItemName>
          <ItemDescription>Posted Billing Statement.</ItemDescription>
          <CreateDateTime>20150624121524</CreateDateTime>
          <DocumentNumber>18208540</DocumentNumber>
          <DocumentMimeType>application/pdf</DocumentMimeType>
        </FeedItem>
        <FeedItem>
          <ItemId>19002715</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>Postal address changed by member via member app.</ItemDescription>
          <CreateDateTime>20150528095124</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002714</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>Postal address changed by member via member app.</ItemDescription>
          <CreateDateTime>20150528095047</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002713</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>New member card requested by member via member app.</ItemDescription>
          <CreateDateTime>20150528094937</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002712</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>Cellphone number changed by member via member app.</ItemDescription>
          <CreateDateTime>20150528092258</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002711</ItemId>
          <ItemType>enquiry</ItemType>
          <ItemName>Mobile Query</ItemName>
          <ItemDescription>
            Mobile query by member.

            Details:
            Please send me 2015 guide
          </ItemDescription>
          <CreateDateTime>20150528092221</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002710</ItemId>
          <ItemType>document</ItemType>
          <ItemName>Certificate Of Membership</ItemName>
          <ItemDescription>Posted Certificate Of Membership.</ItemDescription>
          <CreateDateTime>20150528092058</CreateDateTime>
          <DocumentNumber>18127656</DocumentNumber>
          <DocumentMimeType>application/pdf</DocumentMimeType>
        </FeedItem>
        <FeedItem>
          <ItemId>19002709</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>Membership certificate requested by member via member app. Document will appear in your feed and be posted to you.</ItemDescription>
          <CreateDateTime>20150528092046</CreateDateTime>
        </FeedItem>
        <FeedItem>
          <ItemId>19002708</ItemId>
          <ItemType>app</ItemType>
          <ItemName>Self Service</ItemName>
          <ItemDescription>Cellphone number changed by member via member app.</ItemDescription>
          <CreateDateTime>20150528092029</CreateDateTime>
        </FeedItem>
      </FeedItems>
      <SchemeContacts>
        <SchemeContact>
          <EntityNumber>8</EntityNumber>
          <EntityType>T</EntityType>
          <Name>EUROP ASSISTANCE</Name>
          <ContactUsDescription>Emergency Services - Europ Assistance</ContactUsDescription>
          <ContactUsOrder>1</ContactUsOrder>
          <ContactMethods>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>0860 25 54 26</Value>
            </ContactMethod>
          </ContactMethods>
        </SchemeContact>
        <SchemeContact>
          <EntityNumber>4</EntityNumber>
          <EntityType>T</EntityType>
          <Name>MEDISCOR</Name>
          <ContactUsDescription>Chronic Medication - Mediscor</ContactUsDescription>
          <ContactUsOrder>2</ContactUsOrder>
          <ContactMethods>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>0860 11 95 53</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>EMAIL</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>preauth@mediscor.co.za</Value>
            </ContactMethod>
          </ContactMethods>
        </SchemeContact>
        <SchemeContact>
          <EntityNumber>9</EntityNumber>
          <EntityType>T</EntityType>
          <Name>DENIS</Name>
          <ContactUsDescription>Dental - Denis</ContactUsDescription>
          <ContactUsOrder>3</ContactUsOrder>
          <ContactMethods>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>0860 000 702</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>EMAIL</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>hipdemoenq@denis.co.za</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>WEBSITE</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>www.denis.co.za</Value>
            </ContactMethod>
          </ContactMethods>
        </SchemeContact>
        <SchemeContact>
          <EntityNumber>83</EntityNumber>
          <EntityType>N</EntityType>
          <Name>HIP_Demo</Name>
          <ContactUsDescription>HIP_Demo Contact Centre</ContactUsDescription>
          <ContactUsOrder>4</ContactUsOrder>
          <ContactMethods>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>3</CardOrder>
              <CardDescription>Chronic Medication</CardDescription>
              <Value>0860 555 101</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>EMAIL</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>5</CardOrder>
              <CardDescription>Call Centre Email</CardDescription>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>service@hip-demo.example</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>4</CardOrder>
              <CardDescription>Emergency Services</CardDescription>
              <Value>0860 255 426</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>FAX</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>1</CardOrder>
              <CardDescription>Fax</CardDescription>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>086 555 7671</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>CODE</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>4</CardOrder>
              <CardDescription>Medicines Claiming Code</CardDescription>
              <Value>MDS0040</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>TELEPHONE</Type>
              <CardRequired>Y</CardRequired>
              <CardOrder>1</CardOrder>
              <CardDescription>Contact Centre</CardDescription>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>0860 555 101</Value>
            </ContactMethod>
            <ContactMethod>
              <Type>PHYSICAL_ADDRESS</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>3rd Floor</Value>
              <Value2>1 Sample Terrace</Value2>
              <Value3>Westville</Value3>
            </ContactMethod>
            <ContactMethod>
              <Type>POSTAL_ADDRESS</Type>
              <ContactUsRequired>Y</ContactUsRequired>
              <Value>P.O. Box 100</Value>
              <Value2>Westville</Value2>
              <Value4>3630</Value4>
            </ContactMethod>
          </ContactMethods>
        </SchemeContact>
      </SchemeContacts>
      <SavingsBalances>
        <CurrentSavings>0</CurrentSavings>
        <OverdraftSavings>40020</OverdraftSavings>
        <ReservedSavings>0</ReservedSavings>
        <AvailableSavings>40020</AvailableSavings>
      </SavingsBalances>
    </MemberResponse>
  </S:Body>
</S:Envelope>";

        /// <summary>
        /// RefundableClaimsResponse whose ClaimLines is a self-closing empty element, so a reader
        /// must produce an empty list rather than fail on the missing children. Its four
        /// SavingsBalances values match those at the end of the login text; editing one text
        /// without the other makes the two sources disagree. The values are whole-number text with
        /// no separator or currency sign. This ResultMessage ends with a full stop and the login
        /// one does not, so success checks should rely on Result, which reads SUCCESS in every text
        /// here.
        /// </summary>
        public static string savingsBalance = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <RefundableClaimsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success.</ResultMessage>
         <ClaimLines/>
         <SavingsBalances>
            <CurrentSavings>0</CurrentSavings>
            <OverdraftSavings>40020</OverdraftSavings>
            <ReservedSavings>0</ReservedSavings>
            <AvailableSavings>40020</AvailableSavings>
         </SavingsBalances>
      </RefundableClaimsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// BenefitsResponse for the whole membership. DependantNo is -1 on the response and on
        /// every Benefit, unlike the 0, 1 and 2 of the per-dependant texts. Entries come in
        /// alphabetical BenefitName order, not BenefitOrder order: the first three carry 1132, 1202
        /// and 1117, so code that wants BenefitOrder sequence must sort them itself. Limits and
        /// used amounts sit inside BenefitDescription prose, not in separate elements. Names
        /// written with &amp;amp; hold an XML entity that a parser turns into one ampersand, while
        /// the C# string keeps all five characters.
        /// </summary>
        public static string benefits = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <BenefitsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>-1</DependantNo>
         <Benefits>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Acute Medication</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R9,423 (R9,423 remaining). Levy of 10% up to R20 per script except for TTO's.</BenefitDescription>
               <BenefitOrder>1132</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Alcoholism And Drug Dependency</BenefitName>
               <BenefitDescription>100% of HIP_Demo Rate. Pre-authorisation Required. Subject to registration in the Preferred Provider Facility.</BenefitDescription>
               <BenefitOrder>1202</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>All Dentistry</BenefitName>
               <BenefitDescription>All Dentistry subject to Denis</BenefitDescription>
               <BenefitOrder>1117</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Alternative Healthcare Practitioners - Consults</BenefitName>
               <BenefitDescription>Copayment of R10 applies. From Savings</BenefitDescription>
               <BenefitOrder>1192</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Alternative Healthcare Practitioners - Medication</BenefitName>
               <BenefitDescription>From Savings</BenefitDescription>
               <BenefitOrder>1193</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Alternatives To Hospitalisation</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R39,326 (R39,326 remaining). 100% of HIP_Demo Rate. Frail care, step-down nursing facilities,private nursing, rehabilitation centres and hospice. Pre-authorisation is required</BenefitDescription>
               <BenefitOrder>1096</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Ambulance (Non Preferred Proivder)</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R2,947 (R2,947 remaining). 100% of HIP_Demo Rate for Preferred Provider. Limited for Non Preferred.</BenefitDescription>
               <BenefitOrder>1094</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Ambulance - Europassist</BenefitName>
               <BenefitDescription>Pre-auth Required</BenefitDescription>
               <BenefitOrder>1209</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Appliances</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R15,900 (R15,900 remaining). Hearing aids, nebulisers, humidifiers, oxygen cylinders.  R2 000 co-payment for hearing aid. All appliances in excess of R500 are subject to preauthorisation</BenefitDescription>
               <BenefitOrder>1095</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Blood</BenefitName>
               <BenefitDescription>Subject to scheme approval for Blood Equivalents exceeding R16 854.</BenefitDescription>
               <BenefitOrder>1097</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Blood Equivalents</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R16,854 (R16,854 remaining).</BenefitDescription>
               <BenefitOrder>1715</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Chronic Medication</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R34,503 (R34,503 remaining). Pre-Authorisation Required</BenefitDescription>
               <BenefitOrder>1141</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Consultations: General Practitioner: In Hospital</BenefitName>
               <BenefitDescription>100% of HIP_Demo Rate.</BenefitDescription>
               <BenefitOrder>1108</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Consultations: General Practitioner: Out Of Hospital</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 15.  Copayment of R10 applies. The HIP_Demo rate is R387.21 per consultation (this excludes R10 co-payment)</BenefitDescription>
               <BenefitOrder>1100</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Consultations: General Practitioner: Out Of Hospital (From Savings)</BenefitName>
               <BenefitDescription>Pay from savings.</BenefitDescription>
               <BenefitOrder>1799</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Enhanced Consultation: General Practiitioner</BenefitName>
               <BenefitDescription>The HIP_Demo rate is R432.24 per consultation</BenefitDescription>
               <BenefitOrder>1107</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Hearing Aid</BenefitName>
               <BenefitDescription>Copayment of R2,000 applies. ( For a single member co-pay of R840 will apply)</BenefitDescription>
               <BenefitOrder>1098</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Hospitalisation - Inpatient</BenefitName>
               <BenefitDescription>100% of HIP_Demo Rate. Pre-authorisation Required</BenefitDescription>
               <BenefitOrder>1093</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Hospitalisation - Outpatient - Unauthorised</BenefitName>
               <BenefitDescription>Copayment of R50 applies. 100% of HIP_Demo Rate.</BenefitDescription>
               <BenefitOrder>1201</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Life Stages Benefit - Overall</BenefitName>
               <BenefitDescription>Pre-Authorisation required</BenefitDescription>
               <BenefitOrder>1198</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Mental Health - Hospitalisation</BenefitName>
               <BenefitDescription>Pre-auth required. Limited to R38 160 per Family for Non preferred Service Providers. Prefrerred Providers paid at 100% of cost.</BenefitDescription>
               <BenefitOrder>1148</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Non-Surgical Procedures &amp; Tests (Out Of Hospital)</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R6,720 (R6,720 remaining). Pre-Auth Required</BenefitDescription>
               <BenefitOrder>1169</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Optical - Contact Lenses</BenefitName>
               <BenefitDescription>From Savings</BenefitDescription>
               <BenefitOrder>1196</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Pathology - Ampath</BenefitName>
               <BenefitDescription>Ampath is the Preferred Provider and there is no co-payment.</BenefitDescription>
               <BenefitOrder>1156</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Pathology - In Hospital Unlimited</BenefitName>
               <BenefitDescription>100% HIP_Demo Rate</BenefitDescription>
               <BenefitOrder>1204</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Pathology - Not Ampath From Feb 2012</BenefitName>
               <BenefitDescription>Copayment of 5% applies up to a maximum of R50. Use of a provider other than Ampath.</BenefitDescription>
               <BenefitOrder>1157</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Pathology - Out Of Hospital</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R7,113 (R7,113 remaining).</BenefitDescription>
               <BenefitOrder>1154</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Pharmacy Advised Therapy (Pat)</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 12. R0 Savings utilised out of a maximum of R1,536.  Copayment of 10% applies up to a maximum of R20. From Savings</BenefitDescription>
               <BenefitOrder>1194</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Physio &amp; Biokinetics In Hospital</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R5,618 (R5,618 remaining).</BenefitDescription>
               <BenefitOrder>1160</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Physio &amp; Biokinetics In Hospital In Icu</BenefitName>
               <BenefitDescription>Unlimited. Subject to Managed Care Protocols.</BenefitDescription>
               <BenefitOrder>1159</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Physiotherapist, Biokineticist</BenefitName>
               <BenefitDescription>R0 Savings utilised out of a maximum of R3,625. From Savings.</BenefitDescription>
               <BenefitOrder>1197</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Prosthesis Internal / External</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R34,270 (R34,270 remaining). 100% cost - Pre-Auth Required</BenefitDescription>
               <BenefitOrder>1166</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Radiology &amp; Radiographers - Inpatient</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R2,830 (R2,830 remaining).</BenefitDescription>
               <BenefitOrder>1290</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Radiology &amp; Radiographers - Outpatient</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R2,830 (R2,830 remaining).</BenefitDescription>
               <BenefitOrder>1162</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Remedial &amp; Other Therapies - In Hospital</BenefitName>
               <BenefitDescription>100% of HIP_Demo Rate.</BenefitDescription>
               <BenefitOrder>1246</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Remedial &amp; Other Therapies - Out Of Hospital</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R3,933 (R3,933 remaining). 100% of HIP_Demo Rate.</BenefitDescription>
               <BenefitOrder>1167</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Renal Dialysis</BenefitName>
               <BenefitDescription>Pre-Auth Required</BenefitDescription>
               <BenefitOrder>1168</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Specialised Radiology Inpatient</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R9,500 (R9,500 remaining). Pre-Auth Required</BenefitDescription>
               <BenefitOrder>1161</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Specialised Radiology Outpatient</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R9,500 (R9,500 remaining). Pre-Auth Required</BenefitDescription>
               <BenefitOrder>1289</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Specialist Consultations - In Hospital</BenefitName>
               <BenefitDescription>150% HIP_Demo Rate</BenefitDescription>
               <BenefitOrder>1109</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>-1</DependantNo>
               <BenefitName>Specialist Consultations - Out Of Hospital</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 9. First Consult per Specialist at 250% thereafter 150% HIP_Demo Rate</BenefitDescription>
               <BenefitOrder>1110</BenefitOrder>
            </Benefit>
         </Benefits>
      </BenefitsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// Per-dependant BenefitsResponse for DependantNo 0, with thirteen entries in alphabetical
        /// name order. None of its names appear in the -1 list above, so a reader wanting both the
        /// membership-wide and the personal entries must take both texts. Several optical entries
        /// state a count limit and an amount limit in the same description. The same BenefitOrder
        /// values, such as 1152, recur in the other dependant texts. BenefitOrder alone therefore
        /// does not tell which dependant an entry belongs to; only DependantNo does.
        /// </summary>
        public static string benefitsDependant0 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <BenefitsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>0</DependantNo>
         <Benefits>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Immune Deficiency Related To Hiv/Aids</BenefitName>
               <BenefitDescription>Pre-Authorisation required. 0860 448 2273 - HIV Care Line</BenefitDescription>
               <BenefitOrder>1128</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Infertility</BenefitName>
               <BenefitDescription>PMB Only subject to Public Sector rate.</BenefitDescription>
               <BenefitOrder>1129</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Life Stages Benefit - Blood Sugar</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1383</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Life Stages Benefit - Cholesterol</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1382</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Oncology</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R500,000 (R500,000 remaining). Pre-auth required</BenefitDescription>
               <BenefitOrder>1152</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Accomodative Support Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1798</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Bifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,144 (R1,144 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1796</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Frames</BenefitName>
               <BenefitDescription>R0 Savings utilised out of a maximum of R943. From Savings</BenefitDescription>
               <BenefitOrder>1195</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1150</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Multifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,738 (R1,738 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1797</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Single Vision Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R412 (R412 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1795</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Optical - Tests</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R382 (R382 remaining). 0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1268</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>0</DependantNo>
               <BenefitName>Organ Transplants</BenefitName>
               <BenefitDescription>Pre-auth required</BenefitDescription>
               <BenefitOrder>1153</BenefitOrder>
            </Benefit>
         </Benefits>
      </BenefitsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// DependantNo 1 version with fifteen entries: the thirteen names of the dependant 0 list
        /// plus a Pap Smear entry and a Maternity entry that only this text has. List length
        /// therefore differs per person, and a reader must not assume a fixed set. For the shared
        /// names, descriptions and BenefitOrder values match the dependant 0 text character for
        /// character. For those entries, the DependantNo elements on the response and in each
        /// Benefit are the only thing telling the texts apart.
        /// </summary>
        public static string benefitsDependant1 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <BenefitsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>1</DependantNo>
         <Benefits>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Immune Deficiency Related To Hiv/Aids</BenefitName>
               <BenefitDescription>Pre-Authorisation required. 0860 448 2273 - HIV Care Line</BenefitDescription>
               <BenefitOrder>1128</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Infertility</BenefitName>
               <BenefitDescription>PMB Only subject to Public Sector rate.</BenefitDescription>
               <BenefitOrder>1129</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Life Stages Benefit - Blood Sugar</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1383</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Life Stages Benefit - Cholesterol</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1382</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Life Stages Benefit - Pap Smear</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1381</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Maternity</BenefitName>
               <BenefitDescription>100% of HIP_Demo rate for everything related to pregnancy except specialists in hospital which are 150%.</BenefitDescription>
               <BenefitOrder>1130</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Oncology</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R500,000 (R500,000 remaining). Pre-auth required</BenefitDescription>
               <BenefitOrder>1152</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Accomodative Support Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1798</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Bifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,144 (R1,144 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1796</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Frames</BenefitName>
               <BenefitDescription>R0 Savings utilised out of a maximum of R943. From Savings</BenefitDescription>
               <BenefitOrder>1195</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1150</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Multifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,738 (R1,738 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1797</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Single Vision Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R412 (R412 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1795</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Optical - Tests</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R382 (R382 remaining). 0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1268</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>1</DependantNo>
               <BenefitName>Organ Transplants</BenefitName>
               <BenefitDescription>Pre-auth required</BenefitDescription>
               <BenefitOrder>1153</BenefitOrder>
            </Benefit>
         </Benefits>
      </BenefitsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// DependantNo 2 version with twelve entries: the dependant 0 list without its Cholesterol
        /// entry, and without the two extra entries of dependant 1. Across the three texts, a
        /// reader must handle a benefit that is present for one dependant and absent for another,
        /// matching entries by name or BenefitOrder within each DependantNo. The DependantNo on the
        /// response element and on each Benefit agree in every text here. Nothing in a plain string
        /// enforces this, so a hand-edited copy can break it without any error.
        /// </summary>
        public static string benefitsDependant2 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <BenefitsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>2</DependantNo>
         <Benefits>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Immune Deficiency Related To Hiv/Aids</BenefitName>
               <BenefitDescription>Pre-Authorisation required. 0860 448 2273 - HIV Care Line</BenefitDescription>
               <BenefitOrder>1128</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Infertility</BenefitName>
               <BenefitDescription>PMB Only subject to Public Sector rate.</BenefitDescription>
               <BenefitOrder>1129</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Life Stages Benefit - Blood Sugar</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1383</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Oncology</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R500,000 (R500,000 remaining). Pre-auth required</BenefitDescription>
               <BenefitOrder>1152</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Accomodative Support Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1798</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Bifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,144 (R1,144 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1796</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Frames</BenefitName>
               <BenefitDescription>R0 Savings utilised out of a maximum of R943. From Savings</BenefitDescription>
               <BenefitOrder>1195</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Lenses</BenefitName>
               <BenefitDescription>0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1150</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Multifocal Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R1,738 (R1,738 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1797</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Single Vision Lenses</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R412 (R412 remaining). 0 utilised out of a maximum of 2. (Maximums apply to 2 years)</BenefitDescription>
               <BenefitOrder>1795</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Optical - Tests</BenefitName>
               <BenefitDescription>R0 utilised out of a maximum of R382 (R382 remaining). 0 utilised out of a maximum of 1.</BenefitDescription>
               <BenefitOrder>1268</BenefitOrder>
            </Benefit>
            <Benefit>
               <DependantNo>2</DependantNo>
               <BenefitName>Organ Transplants</BenefitName>
               <BenefitDescription>Pre-auth required</BenefitDescription>
               <BenefitOrder>1153</BenefitOrder>
            </Benefit>
         </Benefits>
      </BenefitsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// AuthorisationsResponse for DependantNo 0 that has no authorisation entries at all. After
        /// Result, ResultMessage, MemberNumber and DependantNo the element closes, with not even an
        /// empty list element. A reader must therefore treat a missing list element, not only an
        /// empty one, as zero authorisations. MemberNumber repeats the login MembershipNumber under
        /// a different element name, so code that matches replies to the member must map the two
        /// names.
        /// </summary>
        public static string authDependant0 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <AuthorisationsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>0</DependantNo>
      </AuthorisationsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// Differs from the dependant 0 authorisations text only in the DependantNo value inside
        /// the body. A check that a reply belongs to the requested person has that single element
        /// to go on.
        /// </summary>
        public static string authDependant1 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <AuthorisationsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>1</DependantNo>
      </AuthorisationsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// Dependant 2 copy of the authorisations reply. The three authorisation texts cover
        /// exactly the DependantNo values of the login Dependants list. No field here carries -1
        /// for authorisations, so a lookup using the whole-membership key finds nothing.
        /// </summary>
        public static string authDependant2 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <AuthorisationsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>2</DependantNo>
      </AuthorisationsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// ClaimsResponse with no DependantNo element at all. This differs from the three
        /// per-dependant claims texts below, and from the benefits text, which marks the whole
        /// membership with -1 instead of leaving the element out. A reader expecting DependantNo
        /// must treat its absence as a distinct case rather than defaulting it to 0, which would
        /// confuse it with the first dependant. No claim entries are present, and ResultMessage
        /// ends with a full stop.
        /// </summary>
        public static string claims = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ClaimsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success.</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
      </ClaimsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// ClaimsResponse for DependantNo 0, still with no claim entries. It equals the
        /// membership-wide claims text plus one DependantNo element, so a parser that treats that
        /// element as optional can read both.
        /// </summary>
        public static string claimsDependant0 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ClaimsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success.</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>0</DependantNo>
      </ClaimsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// Dependant 1 claims reply, identical to the dependant 0 text except for the DependantNo
        /// value.
        /// </summary>
        public static string claimsDependant1 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ClaimsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success.</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>1</DependantNo>
      </ClaimsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// Dependant 2 claims reply, the last of the three. Like the authorisation texts, every
        /// per-dependant reply except benefits has no list content. Only the benefits texts
        /// exercise handling of per-dependant entries.
        /// </summary>
        public static string claimsDependant2 = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ClaimsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success.</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
         <DependantNo>2</DependantNo>
      </ClaimsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// ExclusionsResponse with only the member number: no DependantNo and no exclusion entries.
        /// A reader gets a successful Result with nothing to show, which is a separate case from a
        /// failed one. Envelope and Body sit in the SOAP envelope namespace bound to the S prefix.
        /// The response element declares its own default namespace, which its unprefixed children
        /// inherit. Lookups by local name alone, without these namespaces, find nothing in a
        /// namespace-aware parser.
        /// </summary>
        public static string exclusions = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ExclusionsResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Success</ResultMessage>
         <MemberNumber>101577666</MemberNumber>
      </ExclusionsResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// ProviderSearchResponse whose ResultMessage is self-closing, so the element is present
        /// but its text is empty. Its twenty entries run in ascending ProviderNumber order. All of
        /// them share DisciplineCode 014 and Distance 0, so sorting by Distance leaves every entry
        /// tied. BHFNumber and DisciplineCode begin with zeros, which are lost if they are read as
        /// numbers. ContactNo and CellPhoneNo are each optional: some entries have both, some have
        /// one, and two have neither. PhysicalAddress is a single comma-joined line, unlike the
        /// Line1 to Line3 split of the member addresses.
        /// </summary>
        public static string providerSearchResults = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <ProviderSearchResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage/>
         <ProviderGeoLocations>
            <ProviderGeoLocation>
               <ProviderNumber>100038322</ProviderNumber>
               <BHFNumber>0079138</BHFNumber>
               <Name>ADAMS P</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>10 FIRST STREET, PROTEAVILLE, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0101</ContactNo>
               <CellPhoneNo>082-555-0101</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100121037</ProviderNumber>
               <BHFNumber>0223786</BHFNumber>
               <Name>BAKER R R</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>SUITE 1, 20 SECOND STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0102</ContactNo>
               <CellPhoneNo>082-555-0102</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100121623</ProviderNumber>
               <BHFNumber>0194611</BHFNumber>
               <Name>CARTER T T</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>3 SAMPLE COURT, THIRD STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0103</ContactNo>
               <CellPhoneNo>082-555-0103</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100163724</ProviderNumber>
               <BHFNumber>0276081</BHFNumber>
               <Name>DAVIS M</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>NR 4 SAMPLE ESTATE, C/O FOURTH AND FIFTH ROAD, DURBANVILLE</PhysicalAddress>
               <CellPhoneNo>082-555-0104</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100168640</ProviderNumber>
               <BHFNumber>0302147</BHFNumber>
               <Name>EVANS L</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>50 FIFTH STREET, DURBANVILLE</PhysicalAddress>
               <CellPhoneNo>082-555-0105</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100181403</ProviderNumber>
               <BHFNumber>0289930</BHFNumber>
               <Name>FOSTER G K</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>6A SIXTH STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0106</ContactNo>
               <CellPhoneNo>082-555-0106</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100191014</ProviderNumber>
               <BHFNumber>0323373</BHFNumber>
               <Name>GRANT K</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>7 SAMPLE VILLAS, SEVENTH CRESCENT, SONSTRAAL HEIGHTS, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0107</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100205640</ProviderNumber>
               <BHFNumber>0304204</BHFNumber>
               <Name>HUGHES N</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>SHOP NO 8, SAMPLE SHOPPING CENTRE, EIGHTH BOULEVARD, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0108</ContactNo>
               <CellPhoneNo>082-555-0108</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100212091</ProviderNumber>
               <BHFNumber>1444735</BHFNumber>
               <Name>IRVING D E</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>9 SAMPLE CORNER, NINTH STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0109</ContactNo>
               <CellPhoneNo>082-555-0109</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100225036</ProviderNumber>
               <BHFNumber>1437003</BHFNumber>
               <Name>JONES S T</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>10 SAMPLE CENTRE, TENTH ROAD, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0110</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100225275</ProviderNumber>
               <BHFNumber>1452363</BHFNumber>
               <Name>KING E C</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>DURBANVILLE PRIVATE HOSPITAL, ANNEX UNIT 5, PAUL KRUGER STREET, DURBANVILLE</PhysicalAddress>
               <CellPhoneNo>082-555-0111</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100233527</ProviderNumber>
               <BHFNumber>1457802</BHFNumber>
               <Name>LEWIS B D</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>7 &amp; 9 TWELFTH STREET, DURBANVILLE</PhysicalAddress>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100237106</ProviderNumber>
               <BHFNumber>1476653</BHFNumber>
               <Name>MOORE W A</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>13 THIRTEENTH STREET, PROTEAVILLE, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0113</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100242999</ProviderNumber>
               <BHFNumber>1514350</BHFNumber>
               <Name>NASH V P</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>14 SAMPLE SUITES, FOURTEENTH STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0114</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100243005</ProviderNumber>
               <BHFNumber>1514369</BHFNumber>
               <Name>OWEN F G</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>15 FIFTEENTH STREET, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0115</ContactNo>
               <CellPhoneNo>082-555-0115</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100245166</ProviderNumber>
               <BHFNumber>1536524</BHFNumber>
               <Name>PRICE ANNA</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>UNKNOWN, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0116</ContactNo>
               <CellPhoneNo>082-555-0116</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100249572</ProviderNumber>
               <BHFNumber>1519069</BHFNumber>
               <Name>QUINN H R</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>17 SEVENTEENTH ROAD, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0117</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100249986</ProviderNumber>
               <BHFNumber>1536958</BHFNumber>
               <Name>REED A &amp; PARTNERS</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>EMERGENCY UNIT, DURBANVILLE PRIVATE HOSPITAL, 45 WELLINGTON ROAD, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0118</ContactNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100253582</ProviderNumber>
               <BHFNumber>1486829</BHFNumber>
               <Name>SCOTT M N</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>SAMPLE HOUSE 2ND FLOOR, SAMPLE PARK, NINETEENTH STREET, DURBANVILLE</PhysicalAddress>
               <Distance>0</Distance>
            </ProviderGeoLocation>
            <ProviderGeoLocation>
               <ProviderNumber>100256494</ProviderNumber>
               <BHFNumber>1472089</BHFNumber>
               <Name>TURNER C</Name>
               <DisciplineCode>014</DisciplineCode>
               <PhysicalAddress>20 TWENTIETH ROAD, DURBANVILLE</PhysicalAddress>
               <ContactNo>021-555-0120</ContactNo>
               <CellPhoneNo>082-555-0120</CellPhoneNo>
               <Distance>0</Distance>
            </ProviderGeoLocation>
         </ProviderGeoLocations>
      </ProviderSearchResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// TariffCalcultorResponse keeps that spelling in its element name. A reader must match it
        /// exactly, because XML names are compared character for character. The amounts are decimal
        /// text with a dot separator, such as 453.7. Parsing them under a culture whose decimal
        /// separator is a comma may fail or misread them, so the invariant culture is needed. Four
        /// amounts share 453.7, and CopaymentAmount and SavingsAmount are both zero. This text
        /// therefore cannot reveal code that reads the wrong one of those elements.
        /// </summary>
        public static string tarrifCalc = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <TariffCalcultorResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Tariff code successfully priced.</ResultMessage>
         <DisciplineDescription>General Practitioners</DisciplineDescription>
         <CodeDescription>Effort electrocardiogram with the aid of a special bicycle ergometer monitoring apparatus and availability of associated apparatus</CodeDescription>
         <TariffAmount>453.7</TariffAmount>
         <PricedAmount>453.7</PricedAmount>
         <CopaymentAmount>0</CopaymentAmount>
         <AvailableAmount>453.7</AvailableAmount>
         <BenefitAmount>453.7</BenefitAmount>
         <SavingsAmount>0</SavingsAmount>
         <Disclaimer>Disclaimer: Please note that this is an indicative amount and does not constitute any form of guarantee of payment whatsoever.  Scheme rules apply.</Disclaimer>
      </TariffCalcultorResponse>
   </S:Body>
</S:Envelope>";

        /// <summary>
        /// LocalitiesResponse listing AreaName and SuburbName pairs, sorted by area and then by
        /// suburb. Four entries carry only AreaName; three of them follow the suburbs of their own
        /// area, so any reader must treat SuburbName as optional. Every entry has an area or suburb
        /// name that starts with DUR. Near-duplicate suburb spellings stand as separate entries, so
        /// de-duplicating by exact text keeps all of them. Names with apostrophes need no escaping
        /// in a verbatim literal, where only double quotes are doubled.
        /// </summary>
        public static string localities = @"<S:Envelope xmlns:S=""http://schemas.xmlsoap.org/soap/envelope/"">
   <S:Body>
      <LocalitiesResponse xmlns=""http://branedex.co.za/hip/app"">
         <Result>SUCCESS</Result>
         <ResultMessage>Successfully fetched.</ResultMessage>
         <Localities>
            <Locality>
               <AreaName>CAPE TOWN</AreaName>
               <SuburbName>DURBANVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ADDINGTON</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>AMANZIMTOTI</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ASHERVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ATHENA GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>AUSTERVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>AVONDALE ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BAYHEAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BELLAIR</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BEREA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BEREA ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BEREAWEG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BISHOPSGATE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BLUFF</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BOOTH JUNCTION</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BOTANIC GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BRIGHTON BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BUCHANAN PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>BUSHLANDS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CARRINGTON HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CATO MANOR</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CHATSWORTH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CLAIRWOOD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CONGELLA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>CROSSWAYS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DALBRIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DORMERTON</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DURBAN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DURBAN NORTH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DURBAN-NOORD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>DURMAIL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>EAST END</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ESPLANADE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ESSENWOOD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GALEHEATH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GLEN ANIL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GLENASHLEY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GLENMORE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GLENWOOD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GREENWOOD PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GREYVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>GROSVENOR</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>HAPPY VALLEY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>HILLARY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>HIPPOMERE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>HOWARDENE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>HYPER BY THE SEA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>INANDA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ISIPINGO</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ISIPINGO BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ISLAND VIEW</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>JACOBS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KENNETH GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KENVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KING SHAKA INT AIRPORT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KINGS REST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KINGS VIEW</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KIRKWOOD GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KONING SHAKA INT LUGHAWE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KWAMASHU</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>KWAMASHU HOSTEL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>LAMONTVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>LAURIEN CREST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>LORNEGREY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MANOR GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MARBLE RAY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MARINE PARADE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MARINE TERMINAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MARINO HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MARLBOROUGH PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MAYDON KAAI</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MAYDON WARF</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MAYDON WHARF</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MAYDONKAAI</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MAYVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MEREBANK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MEREBANK CENTRAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MEREWENT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MOBENI</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MOBENI HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MONTCLAIR</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MOORE ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MORNINGSIDE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MOUNT VERNON</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MUSGRAVE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MUSGRAVE ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>MUSGRAVEWEG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>NORTH BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>NORTHDENE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>NORTHRIDGE PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>NORTHWAY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>OCEAN VIEW</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>OOS-EINDE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>OVERPORT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>PAVILION</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>PHOENIX</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>POINT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>PUNTANS HILL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>QUALBERT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>QUEENSBURGH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RANDRUS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RED HILL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RESERVOIR HILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RIVERHORSE VALLEI IND PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RIVERHORSE VALLEI-OOS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RIVERHORSE VALLEY EAST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>RIVERHORSE VALLEY IND PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ROCHDALE PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ROSEGLEN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>ROSEHILL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SEA COW LAKE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SEA VIEW</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SHERWOOD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SIHLABELELO</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SNELL PARADE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SOUTH BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SPARKS EST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SPARKS LGD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SPRINGFIELD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SPRINGTOWN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>STAMFORD HILL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SUMMERFIELDS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>SYDENHAM</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>TREASURE BEACH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>UMBILO</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>UMGENI</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>UNIVERSITEIT VAN KWAZULU NATAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>UNIVERSITY OF KWAZULU NATAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>VAN DER WALT PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WENTWORTH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WESRIF</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WEST RIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WEST RIDING</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WESTRIF</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WESTVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WINDERMERE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>WINDSOR PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>YELLOWWOOD PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
               <SuburbName>YELLOWWOODPARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN</AreaName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>ATHLONE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>AVOCA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>AVOCA HILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>BEACHWOOD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>BLUE RIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>BRIARDENE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>BROADWAY</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>COROVOCA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>COROVOCA TOWNSHIP</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>DRAEGER PLACE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>DUFF'S ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>DUFFS ROAD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>DUFFWEG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>EFFINGHAM HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>ELLIS PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>GLENHILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>ILALA RIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>LA LUCIA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>LA LUCIA RIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>MOUNT MORIAH</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>PARKHILL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>RIVERSIDE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>RYDAL VALE PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SHANVA HILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SPRINGFIELD PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SPRINGVALE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SUNNINGDALE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SUNNINGDALE 2</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SUNNINGDALE FERNLEA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>SUNNINGDALE VILLAGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>THE GARDENS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>UMGENI HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>UMGENI PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>UMGENIHOOGTE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
               <SuburbName>VIRGINIA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBAN NORTH</AreaName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>AMANDAGLEN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>AURORA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>AURORA EST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>AURORA LGD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>BERGSHOOP</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>BERGSIG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>CHANTECLER</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DANENA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DURBANVALE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DURBANVILLE HEUWELS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DURBANVILLE HILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DURBELL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>DURMONTE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>EAST ROCK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>EVERGLEN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>EVERSDAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>EVERSDAL HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>FAIRTREES</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>FISANTEKRAAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>GLEN IVE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>GOEDEMOED</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>GRAANENDAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KENRIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KENRIDGE EST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KENRIDGE HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KENRIDGE LGD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KLEIN-NEDERBURG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>KLIPHEUWEL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>LANGEBERG HILLS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>LANGEBERG RAND</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>LANGEBERG RIDGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>LANGEBERG VILLAGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>MORNINGSTAR</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>NERINA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>O'KENNEDYVILLE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>ONZE MOLEN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>PARKVIEW VILLAGE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>PHISANTEKRAAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>PINEHURST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>PROTEAVILLE EST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>PROTEAVILLE LGD</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>ROSENDAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>ROSENPARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>SCHOONGEZICHT</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>SONSIG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>SONSTRAAL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>SONSTRAAL HEIGHTS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>SONSTRAAL HOOGTE</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>STELLENBERG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>STELLENRYK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>TARA</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>THE CREST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>VALMARY PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>VERGESIG</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>VIERLANDEN</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>VYGEBOOM</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>WELLWAY PARK</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>WELLWAY PARK EAST</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
               <SuburbName>WELLWAY PARK-OOS</SuburbName>
            </Locality>
            <Locality>
               <AreaName>DURBANVILLE</AreaName>
            </Locality>
            <Locality>
               <AreaName>DURMAIL 2</AreaName>
            </Locality>
            <Locality>
               <AreaName>MATROOSFONTEIN</AreaName>
               <SuburbName>DURRHEIM</SuburbName>
            </Locality>
            <Locality>
               <AreaName>NEWCASTLE</AreaName>
               <SuburbName>DURNACOL</SuburbName>
            </Locality>
            <Locality>
               <AreaName>ROODEPOORT</AreaName>
               <SuburbName>DURBAN DEEP</SuburbName>
            </Locality>
         </Localities>
      </LocalitiesResponse>
   </S:Body>
</S:Envelope>";

    }
}
