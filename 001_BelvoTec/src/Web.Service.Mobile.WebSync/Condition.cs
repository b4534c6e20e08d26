/*
 * Holds a medical condition as three strings: description, name and ICD code, with a short display
 * form.
 */
namespace Web.Service.Mobile.WebSync
{
    public class Condition
    {
        public Condition()
        {
        }

        public Condition(string description, string name, string icd)
        {
            Description = description;
            Name = name;
            ICD = icd;
        }

        public string Description { get; set; }
        public string Name { get; set; }
        public string ICD { get; set; }

        public override string ToString()
        {
            // ICD is left out of the display text, so ("Flu", "Influenza", "J11") shows as "Flu :
            // Influenza".
            return Description + " : " + Name;
        }
    }
}
