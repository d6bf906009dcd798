using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace GodsEye.Classes
{
    /**
     *  This converter is used by the de-serializer to determine what object to inherit from or instantiate depending on its
     *  Content.
     *
    **/
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        /// <summary>
        /// Create an instance of objectType, based properties in the JSON object
        /// </summary>
        /// <param name="objectType">type of object expected</param>
        /// <param name="jObject">
        /// contents of JSON object that will be deserialized
        /// </param>
        protected abstract T Create(Type objectType, JObject jObject);

        /// <summary>
        /// This converter only reads. With CanWrite false, Newtonsoft serializes these types
        /// normally and WriteJson is not reached.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            // Also matches subclasses of T, so they too are created through Create.
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (serializer == null)
                throw new ArgumentNullException("serializer");

            // Load JObject from stream
            if (reader.TokenType == JsonToken.Null)
                return null;
            // The whole object is buffered so that Create can inspect its properties before a type
            // is chosen. It is then replayed through CreateReader to populate the instance.
            JObject jObject = JObject.Load(reader);

            // Create target object based on JObject
            T target = Create(objectType, jObject);

            // Populate the object properties
            if (target != null)
            {
                // If Create returns null, the result is null and the JSON properties are ignored.
                serializer.Populate(jObject.CreateReader(), target);
            }
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
