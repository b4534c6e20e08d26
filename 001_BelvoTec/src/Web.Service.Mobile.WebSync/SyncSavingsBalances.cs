/*
 * Fills a SavingsBalances object from a savings section of an XML reply, storing each amount as a
 * whole number of hundredths. The member number is set before any field is read. The reader is
 * then advanced until closingTag.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Android.Runtime;
using Android;
using Java.Net;
using System.Globalization;

namespace Web.Service.Mobile.WebSync
{
    public class SyncSavingsBalances
    {
        #region Public Methods

        public SyncSavingsBalances()
        {
        }

        /// <summary>
        /// The caller owns the reader, and on return it sits on the node named closingTag.
        /// </summary>
        public static void LoadSavingsBalances(XmlReader xmlReader, string closingTag, string memberNumber, SavingsBalances savingsBalances)
        {
            bool readXml = true;

            // The clone is a writable copy, so setting "." as the decimal separator leaves the
            // shared culture untouched. Amounts such as "1234.56" then parse the same way even
            // where the device culture uses a comma.
            NumberFormatInfo nfi = (NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.
               NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ".";

            savingsBalances.MemberNumber = memberNumber;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "CurrentSavings":
                        xmlReader.Read();
                        decimal convertedValue = decimal.Parse(xmlReader.Value, nfi);
                        // Multiplying by 100 turns "1234.56" into 123456. Convert.ToInt64 rounds a
                        // half to even, so "0.125" gives 12.5, which becomes 12.
                        savingsBalances.CurrentSavings = Convert.ToInt64(convertedValue * 100);
                        xmlReader.Read();
                        break;
                    case "OverdraftSavings":
                        xmlReader.Read();
                        convertedValue = decimal.Parse(xmlReader.Value, nfi);
                        savingsBalances.OverdraftSavings = Convert.ToInt64(convertedValue * 100);
                        xmlReader.Read();
                        break;
                    case "ReservedSavings":
                        xmlReader.Read();
                        convertedValue = decimal.Parse(xmlReader.Value, nfi);
                        savingsBalances.ReservedSavings = Convert.ToInt64(convertedValue * 100);
                        xmlReader.Read();
                        break;
                    case "AvailableSavings":
                        xmlReader.Read();
                        convertedValue = decimal.Parse(xmlReader.Value, nfi);
                        savingsBalances.AvailableSavings = Convert.ToInt64(convertedValue * 100);
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        #endregion  // Public Methods
    }
}
