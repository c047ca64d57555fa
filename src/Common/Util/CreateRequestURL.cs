/*
 * Builds an API request URL from parameters taken in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Jp.Velrivan.Checker.Common.Util
{
    //各APIへのアクセスURLを作る。
    public class CreateRequestURL
    {
        //引数:Key＝パラメータ名、Values＝パラメータ、順番を保持するため、リストにした。
        //返却値:各APIへのアクセスURL
        public string CreateURL(Dictionary<string, string> dataParam)
        {
            StringBuilder requestURL = new StringBuilder();

            if (dataParam != null && dataParam.Count > 0)
            {
                int count = 0;
                foreach (string key in dataParam.Keys)
                {
                    string val = dataParam[key];
                    
                    if (count <= 2)
                    {
                        //どのAPIにアクセスするか。
                        requestURL.Append(val);
                    }
                    else if (count == 3)
                    {
                        requestURL.Append(key);
                        requestURL.Append("=");
                        requestURL.Append(val);
                    }
                    else
                    {
                        requestURL.Append("&");
                        requestURL.Append(key);
                        requestURL.Append("=");
                        requestURL.Append(val);
                    }
                    count++;
                }

                return requestURL.ToString();
            }
            // A null or empty dictionary yields null rather than an empty string.
            return null;
        }
    }
}
