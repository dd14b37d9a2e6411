/*
 * Holds the Azure AD application ID, secret and tenant used to request tokens.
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
