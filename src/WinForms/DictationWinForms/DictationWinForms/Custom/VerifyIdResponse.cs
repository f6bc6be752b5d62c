namespace DictationWinForms
{
    // Body of the back end's verify-id answer
    public class VerifyIdResponse
    {
        /// <summary>
        /// The lower-case name matches the JSON key; it is null for an unknown account.
        /// </summary>
        public string queue { get; set; }
    }
}
