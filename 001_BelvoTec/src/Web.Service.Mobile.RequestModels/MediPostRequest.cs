namespace Web.Service.Mobile.RequestModels
{
    // Body of the MediPostUrlRequest: SyncSelfService.GetMediPostURL turns it into JSON and then into XML,
    // so the property names, in this order, are the request's element names.
    public class MediPostRequest
    {
        /// <summary>
        /// Serialised as a nested object, so its properties become child elements.
        /// </summary>
        public Header Header { get; set; }
        public string MemberNumber { get; set; }
        /// <summary>
        /// An int, so a value that was never set is still sent, as 0.
        /// </summary>
        public int DependantNo { get; set; }
    }
}
