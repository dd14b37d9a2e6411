/*
 * Holds the app registration values used to request app-only tokens.
 */
namespace Calendars_With_EWS.Helping_Repositories
{
    public class Credentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TenantId { get; set; }
    }
}
