/*
 * Pairs one source data file with the destination mailbox it migrates into.
 */
namespace PstToOffice365Implementation
{
    public class CMapping
    {
        public CSource SourceDetail { get; set; }

        public CDestination DestinationDetail { get; set; }
    }
}
