/*
 * Reads a JSON stream and returns the values found under one top-level key as a list of strings,
 * for use as onboarding lists.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
namespace Siemens.Automation.PMC.App.Common
{
    /// <summary>
    /// Handles everything which is regarding to GettingStarted
    /// </summary>
    public static class GettingStartedHelper
    {
        /// <summary>
        /// The whole stream is read into text and parsed as a JSON object. A key that is not
        /// present makes the indexer return null, and the Values call then throws instead of giving
        /// an empty list.
        /// </summary>
        public static IList<string> PopulateOnboardingList(string type, Stream jsonStream)
        {
            //Read Json FIle
            string jsonText = ReadFile(jsonStream);
            var parsedObject = JObject.Parse(jsonText);

            //To List
            List<string> resultList = new List<string>();
            // Values yields the child values of the token: for an array ["a","b"] the list becomes
            // "a","b", and for an object it becomes the values of its properties.
            foreach (var item in parsedObject[type].Values())
            {
                resultList.Add(item.ToString());
            }
            return resultList;
        }

        private static string ReadFile(Stream stream)
        {
            // Disposing the reader also disposes the caller's stream, so the stream cannot be read
            // again after this call.
            using (StreamReader reader = new StreamReader(stream))
            {
                var text = reader.ReadToEnd();
                return text;
            }
        }
    }
}
