/*
 * Holds the fields of one task. Its dates are DTime values, and it carries a recurrence, a body,
 * categories and checklist items. The lowercase property names are the JSON field names of the
 * task.
 */
using System;
using System.Collections.Generic;

namespace GraphHandler
{
    public class CTaskProperty
    {
        public string title { get; set; }
        public string status { get; set; }
        public DTime reminderDateTime { get; set; }
        public DTime startDateTime { get; set; }
        public DTime dueDateTime { get; set; }
        public DTime completedDateTime { get; set; }
        public RecurrenceProperty recurrence { get; set; }
        /// <summary>
        /// These two timestamps are kept as raw strings rather than parsed into DTime like the
        /// other dates.
        /// </summary>
        public string lastModifiedDateTime { get; set; }
        public string createdDateTime { get; set; }
        public Boolean isReminderOn { get; set; }
        public string importance { get; set; }
        public List<string> categories { get; set; }
        public ContentBody body { get; set; }
        public List<CheckListProperty> checklistItems { get; set; }
    }
}
