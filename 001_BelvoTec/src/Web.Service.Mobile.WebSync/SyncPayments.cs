/*
 * Reads the payments for one claim from a reply and appends them to a list the caller owns,
 * storing amounts as whole hundredths. Each method keeps a current Payments object. The entry's
 * start tag creates it with the claim number, the following child elements fill it, and the
 * entry's end tag appends it. Third-party entries are also marked with PaymentType TP before they
 * are added.
 */
using System;
using System.Xml;
using System.Net.Http;

using System.Collections.Generic;
using Android.App;
using Database.SQLite.Mobile.DataAccess;
using Xamarin.Essentials;
using System.Globalization;

namespace Web.Service.Mobile.WebSync
{
    public class SyncPayments
    {
        public SyncPayments()
        {
        }

        public static void LoadPayments(XmlReader xmlReader, string closingTag, long claimNumber, IList<Payments> payments)
        {
            bool load = true;
            Payments payment = null;
            // The UI culture's format is cloned because that culture's NumberFormat is read-only.
            // The decimal separator is then forced to a dot, so text like 150.75 parses the same
            // in any device language.
            NumberFormatInfo provider = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            provider.NumberDecimalSeparator = ".";                       

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Payment":
                        // The start tag creates the current payment, and the end tag, which has
                        // the same name, adds it to the list.
                        if (xmlReader.IsStartElement())
                        {
                            payment = new Payments();
                            payment.ClaimNumber = claimNumber;
                        }
                        else
                        {
                            payments.Add(payment);
                        }
                        break;
                    case "EntityType":
                        // <EntityType/> yields an empty string. For <EntityType></EntityType>,
                        // Read lands on the end tag, whose Value is empty, and the second Read is
                        // skipped so the next element's start tag is not consumed.
                        if (xmlReader.IsEmptyElement)
                        {
                            payment.EntityType = string.Empty;
                            break;
                        }
                        xmlReader.Read();
                        payment.EntityType = xmlReader.Value;
                        if (xmlReader.NodeType != XmlNodeType.EndElement)
                            xmlReader.Read();
                        break;
                    case "PaymentAmount":
                        xmlReader.Read();

                        decimal value = decimal.Parse(xmlReader.Value, provider);
                        // Example: 150.75 becomes 15075. Convert.ToInt64 rounds any remaining
                        // fraction to the nearest whole number, with halves going to the even
                        // neighbour, so 0.125 gives 12.
                        payment.PaymentAmount = Convert.ToInt64(value * 100);

                        xmlReader.Read();
                        break;
                    case "PaymentDate":
                        xmlReader.Read();
                        // PaymentDate is stored as the integer value of its text; non-numeric text
                        // throws FormatException.
                        payment.PaymentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }

        public static void LoadThirdPartyPayments(XmlReader xmlReader, string closingTag, long claimNumber, IList<Payments> payments)
        {
            bool load = true;
            Payments payment = null;
            NumberFormatInfo provider = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            provider.NumberDecimalSeparator = ".";
            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ThirdPartyPayment":
                        if (xmlReader.IsStartElement())
                        {
                            payment = new Payments();
                            payment.ClaimNumber = claimNumber;
                        }
                        else
                        {
                            // Only third-party payments receive a PaymentType; payments added by
                            // LoadPayments keep the default.
                            payment.PaymentType = "TP";
                            payments.Add(payment);
                        }
                        break;
                    case "EntityType":
                        xmlReader.Read();
                        payment.EntityType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PaymentAmount":
                        xmlReader.Read();

                        decimal value = decimal.Parse(xmlReader.Value, provider);
                        payment.PaymentAmount = Convert.ToInt64(value * 100);

                        xmlReader.Read();
                        break;
                    case "PaymentDate":
                        xmlReader.Read();
                        payment.PaymentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }
    }
}
