/*
 * Tells the creation converter which type to build for an update filter; with no subtypes to
 * choose from, any non-null object yields a plain UpdateQueryFilter.
 */
using GodsEye.Models.SpidermanQuerySystem;
using Newtonsoft.Json.Linq;
using System;

namespace GodsEye.Classes.Communication
{
    public class UpdateQueryFilterJsonConverter : JsonCreationConverter<UpdateQueryFilter>
    {
        protected override UpdateQueryFilter Create(Type objectType, JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            return new UpdateQueryFilter();
        }
    }
}
