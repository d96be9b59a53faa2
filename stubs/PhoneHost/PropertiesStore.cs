// Stand-in for the phone's store of Application.Current.Properties: one file beside the program
// instead of the app's private storage. No file means no saved settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(PhoneHost.PropertiesStore))]

namespace PhoneHost
{
    public class PropertiesStore : IDeserializer
    {
        public static string FilePath => Path.Combine(AppContext.BaseDirectory, "properties.xml");

        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());

            // An unreadable file throws here; Forms' own Android deserializer catches that failure
            // and returns null.
            using (var stream = File.OpenRead(FilePath))
                return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            using (var stream = File.Create(FilePath))
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }
    }
}
