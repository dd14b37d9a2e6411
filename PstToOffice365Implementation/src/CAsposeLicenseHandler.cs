/*
 * Applies an Aspose license to the email library from XML text held in the code, so that later PST
 * and OST reading runs licensed. The text is turned into a UTF-8 memory stream and given to the
 * library's License object. Any exception is caught inside the method, so a caller gets neither a
 * result nor an error back.
 */
using System;
using System.IO;
using System.Text;

namespace PstToOffice365Implementation
{
    public class CAsposeLicenseHandler
    {
        /// <summary>
        /// Static, so it can be called once before any storage is opened. Its whole body sits in a
        /// try block, so it never throws.
        /// </summary>
        public static void ValidateLicense()
        {
            try
            {

                var license = new Aspose.Email.License();

                //Read license from stream
                string AsposeTotalLicenseText =
                    @"<?xml version=""1.0""?>
<License>
 <Data>
    <LicensedTo>Example Licensee Ltd</LicensedTo>
    <EmailTo>licensing@licensee.example</EmailTo>
    <LicenseType>Developer OEM</LicenseType>
    <LicenseNote>One Developer And Unlimited Deployment Locations</LicenseNote>
    <OrderID>ORDER_ID</OrderID>
    <UserID>USER_ID</UserID>
    <OEM>This is a redistributable license</OEM>
    <Products>
      <Product>Aspose.Total for .NET</Product>
    </Products>
    <EditionType>Professional</EditionType>
    <SerialNumber>LICENSE_SERIAL_NUMBER</SerialNumber>
    <SubscriptionExpiry>20211221</SubscriptionExpiry>
    <LicenseVersion>3.0</LicenseVersion>
    <LicenseInstructions>https://purchase.aspose.com/policies/use-license</LicenseInstructions>
  </Data>
<Signature>LICENSE_SIGNATURE</Signature>
</License>";
                // The library takes the license from a stream, so the in-memory text is first
                // turned into bytes.
                var expressionStream = new MemoryStream(Encoding.UTF8.GetBytes(AsposeTotalLicenseText));
                license.SetLicense(expressionStream);

            }
            catch (Exception _Exception)
            {
                string strMesage = "";
                strMesage = _Exception.ToString();
            }
        }
    }
}
