/*
 * Holds the requiresConsent flag, mapped to JSON explicitly by JsonProperty.
 */
namespace GalviZa.Objects
{
    public class ConsentResponse
    {
        [Newtonsoft.Json.JsonProperty("requiresConsent")]
        public bool requiresConsent { get; set; }
    }
}
