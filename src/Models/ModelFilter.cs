/*
 * Query options: optional model ID, optional practice ID, relational-data flag.
 */
using System;

namespace GodsEye.Models
{
    public class ModelFilter
    {
        public Guid? ModelId { get; set; }
        public Guid? PracticeId { get; set; }
        public bool IncludeRelationalData { get; set; }
    }
}
