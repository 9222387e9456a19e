using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CydaLin.Cherry.Framework.Utils
{
    /// <summary>
    /// JSON of the [DataContract] models: only [DataMember]s, under their Name, and
    /// [OnDeserializing] runs before the members are read.
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DataContractResolver()
        };

        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value, typeof(T), settings);
        }

        /// <summary>
        /// Null or empty text gives default(T).
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>
        /// A data contract with a public parameterless constructor is created through it (the bind
        /// items set their AccountType, which is not stored, there: without it every binding reads
        /// as None after a restart); any other is created without running a constructor.
        /// </summary>
        private class DataContractResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.MemberSerialization == MemberSerialization.OptIn && !objectType.IsAbstract && objectType.GetConstructor(Type.EmptyTypes) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }
        }
    }
}
