/*
 * Turns a dictionary into a url-encoded form string for CsHttpRequest.PostData.
 */
using System;
using System.Collections.Generic;

namespace TalraDor
{
    public class CsPostParameter
    {
        public static string ConvertToParameterString(Dictionary<string, string> parameters)
        {
            string parameterString = string.Empty;
            bool firstParameter = true;
            foreach (var pos in parameters)
            {
                if (!firstParameter)
                {
                    parameterString += "&";
                }
                // Keys and values are escaped with Uri.EscapeDataString, and a null value becomes
                // empty. Example: {a: "x y", b: null} gives a=x%20y&b=, and an empty dictionary
                // gives an empty string.
                parameterString += String.Format("{0}={1}", Uri.EscapeDataString(pos.Key), Uri.EscapeDataString(pos.Value ?? string.Empty));
                firstParameter = false;
            }
            return parameterString;
        }
    }
}
