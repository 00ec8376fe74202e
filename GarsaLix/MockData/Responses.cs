/*
 * Serves canned API responses from embedded JSON resources in place of network calls.
 * GetMockResponse waits one second and looks up the request URI in MockResponses. It calls that
 * entry's function with the request parameters to get a resource name, then reads the resource as
 * text and deserializes it into T. FmtWithID builds resource names that include an ID taken from
 * the parameters.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.IO;
using static GarsaLix.ApiProvider;

namespace GarsaLix.MockData
{
    public static class Responses
    {
        private static async Task<string> GetFromResource(string resource)
        {
            // The resource is looked up by its full manifest name in the assembly that contains
            // Responses.
            var stream = typeof(Responses).GetTypeInfo().Assembly.GetManifestResourceStream(resource);
            using (StreamReader reader = new StreamReader(stream))
            {
                return await reader.ReadToEndAsync();
            }
        }

        public static async Task<T> GetMockResponse<T>(string uri, List<ApiParameter> parameters)
        {
            await Task.Delay(1000);
            if (MockResponses.ContainsKey(uri))
            {
                return JsonConvert.DeserializeObject<T>(await GetFromResource(MockResponses[uri].Invoke(parameters)));
            }

            // An unknown URI yields default(T), which is null for reference types, instead of an
            // error.
            return default(T);
        }

        static string FmtWithID(List<ApiParameter> parameters, string fmt, string idname = "id")
        {
            // A lone filter parameter holds an object, and the ID comes from its property whose
            // name matches idname case-insensitively. First throws if no such property exists.
            if (parameters.Count == 1)
            {
                if (parameters.Single().ParameterName == "filters" || parameters.Single().ParameterName == "filter")
                {

                    var filterObj = parameters.Single().ParameterValue;

                    //use reflection to get Id prop value
                    var prop = filterObj.GetType().GetProperties().First(f => f.Name.ToLower() == idname.ToLower());
                    var value = prop.GetValue(filterObj);

                    return string.Format(fmt, value);
                }
            }

            // Otherwise the first parameter whose name matches idname is used. For example, fmt
            // "Item{0}.json" with id 7 gives "Item7.json".
            var actualVal = parameters.First(f => f.ParameterName.ToLower() == idname.ToLower()).ParameterValue;
            return string.Format(fmt, actualVal);
        }

        /// <summary>
        /// Each URI maps to a function that returns a resource name. The entries shown ignore their
        /// parameters and all return the same resource.
        /// </summary>
        static Dictionary<string, Func<List<ApiParameter>, string>> MockResponses = new Dictionary<string, Func<List<ApiParameter>, string>>()
        {
            { "General/Status/GetPortalStatus", (p) => { return "MIVETIX.MockData.TrueResponse.json"; } },

            { "General/Status/GetHullerMaintenanceStatus", (p) => { return "MIVETIX.MockData.TrueResponse.json"; } },
            { "General/Status/GetHandlerMaintenanceStatus", (p) => { return "MIVETIX.MockData.TrueResponse.json"; } },
        };
    }
}
