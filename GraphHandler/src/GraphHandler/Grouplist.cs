/*
 * Represents one page of the groups response: the value array plus an optional next-page link.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace GraphHandler
{
    public class Grouplist
    {
        [JsonProperty("@odata.nextLink")]
        public string odatanextLink { get; set; }
        public List<CGroupProperty> value { get; set; }
    }

}
