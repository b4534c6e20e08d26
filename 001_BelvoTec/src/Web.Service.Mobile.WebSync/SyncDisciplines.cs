/*
 * Parses Discipline elements from a service response into a list the caller supplies; nothing is
 * saved here. LoadDisciplines finds each Discipline start tag, and LoadDiscipline reads that
 * discipline's fields up to its end tag.
 */
using Database.SQLite.Mobile.DataAccess;
using System.Collections.Generic;
using System.Xml;

namespace Web.Service.Mobile.WebSync
{
    public class SyncDisciplines
    {
        public SyncDisciplines()
        {
        }

        public static void LoadDisciplines(XmlReader xmlReader, string closingTag, IList<Discipline> disciplines)
        {
			bool loop = true;
			Discipline discipline = null;
			while (loop && xmlReader.Read())
			{
				if (xmlReader.Name == "Discipline")
				{
					if (xmlReader.IsStartElement())
					{
						discipline = new Discipline();
						LoadDiscipline(xmlReader, "Discipline", discipline);
						// Built only after LoadDiscipline returns, so both parts have been read:
						// DisplayCode A1 and Description Dentistry give "A1 - Dentistry".
						discipline.CodeDescriptionString = discipline.DisplayCode + " - " + discipline.Description;
						disciplines.Add(discipline);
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

        public static void LoadDiscipline(XmlReader xmlReader, string closingTag, Discipline discipline)
        {
			bool loop = true;
			while (loop && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
					case "DisciplineCode":
						xmlReader.Read();
						discipline.DisciplineCode = xmlReader.Value;
						xmlReader.Read();
						break;
					case "DisciplineDescription":
						xmlReader.Read();
						discipline.Description = xmlReader.Value;
						xmlReader.Read();
						break;
					case "DisciplineGroup":
						xmlReader.Read();
						discipline.DisciplineGroup = xmlReader.Value;
						xmlReader.Read();
						break;
					case "DisplayCode":
						xmlReader.Read();
						discipline.DisplayCode = xmlReader.Value;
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
