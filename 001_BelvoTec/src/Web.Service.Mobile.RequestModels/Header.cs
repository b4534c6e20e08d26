namespace Web.Service.Mobile.RequestModels
{
    // The request <Header> (as WebUtilities.GetRequestHeader writes it) for requests built from models.
    public class Header
    {
        /// <summary>
        /// Used as a nested object in request models, so these names become the child elements of
        /// Header, in this order.
        /// </summary>
        public string InsurerNumber { get; set; }
        public string DeviceId { get; set; }
    }
}
