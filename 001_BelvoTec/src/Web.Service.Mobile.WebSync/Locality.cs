/*
 * Holds an area and suburb pair and joins them into one string.
 */
namespace Web.Service.Mobile.WebSync
{
    public class Locality
    {
        #region Constructors

        public Locality()
        { }
        public Locality(string area, string suburb)
        {
            Area = area;
            Suburb = suburb;
        }
        #endregion

        public string Area { get; set; }
        public string Suburb { get; set; }

        public override string ToString()
        {
            // Area "North" and Suburb "East" give "North, East"; a null or empty Suburb gives Area
            // alone.
            if (Suburb != null && Suburb.Length > 0)
            {
                return Area + ", " + Suburb;
            }
            return Area;
        }
    }
}
