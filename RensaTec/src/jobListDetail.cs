/*
 * One row of the job list: the job's guid and its cells in the grid's column order.
 */
namespace RensaTec
{
    public class jobListDetail
    {
        public string jobGuid { get; set; }
        public string[] jobDetail { get; set; }
    }
}
