using System.Collections.Generic;
using Facebook.MiniJSON;

namespace FBIntegration
{
    public class Util
    {
        /// <summary>
        /// Reads a graph answer: objects as Dictionary&lt;string, object&gt;, lists as List&lt;object&gt;.
        /// </summary>
        public static Dictionary<string, object> DeserializeJSONRequest(string response)
        {
            return Json.Deserialize(response) as Dictionary<string, object>;
        }

        public static string GetPictureURL(string facebookID, int width, int height)
        {
            return string.Format("/{0}/picture?width={1}&height={2}", facebookID, width, height);
        }
    }
}
