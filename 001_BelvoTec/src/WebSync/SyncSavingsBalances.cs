/*
 * Reads a SavingsBalances section into one object for the given member. Each decimal amount
 * becomes a whole number of hundredths, and reading stops at closingTag.
 */
using System;
using System.Xml;
using System.Globalization;

namespace WebSync
{
	public class SyncSavingsBalances
	{
		public SyncSavingsBalances ()
		{
		}


		public static void LoadSavingsBalances (XmlReader xmlReader, string closingTag, long memberNumber, DataAccess.SavingsBalances savingsBalances)
		{
			bool loadData = true;
			// Installed culture formats are read-only, hence the clone. Forcing "." as the decimal
			// separator lets "1234.56" parse on any device locale.
			NumberFormatInfo nfi = (NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone ();
			nfi.NumberDecimalSeparator = ".";
			savingsBalances.MemberNumber = memberNumber;
			while (loadData && xmlReader.Read ()) {
				String xmlTagName = xmlReader.Name;
				switch (xmlTagName) {
				case "CurrentSavings":
					xmlReader.Read ();
					decimal currentSavingsD = Decimal.Parse(xmlReader.Value,nfi);
					// For example, "1234.56" becomes 123456. Convert.ToInt64 rounds half to even,
					// so 0.125 gives 12.5 and then 12.
					savingsBalances.CurrentSavings = Convert.ToInt64(currentSavingsD*new decimal(100.0));
					xmlReader.Read ();
					break;
				case "OverdraftSavings":
					xmlReader.Read ();
					decimal overdraftSavingsD = Decimal.Parse(xmlReader.Value,nfi);
					savingsBalances.OverdraftSavings = Convert.ToInt64(overdraftSavingsD*new decimal(100.0));
					xmlReader.Read ();
					break;
				case "ReservedSavings":
					xmlReader.Read ();
					decimal reservedSavingsD = Decimal.Parse(xmlReader.Value,nfi);
					savingsBalances.ReservedSavings = Convert.ToInt64(reservedSavingsD*new decimal(100.0));
					xmlReader.Read ();
					break;
				case "AvailableSavings":
					xmlReader.Read ();
					decimal availableSavingsD = Decimal.Parse(xmlReader.Value,nfi);
					savingsBalances.AvailableSavings = Convert.ToInt64(availableSavingsD*new decimal(100.0));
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
