/*
 * Fetches an HTTP response synchronously in the constructor, with a 2000 ms timeout, and exposes
 * its status and Last-Modified date. Any failure is logged and leaves the response null, and then
 * LastModifiedFileDate falls back to the local current time. Dispose closes the response, and the
 * finalizer calls Dispose too.
 */
using System;
using System.Net;
using UnityEngine;

namespace Utils.ServerUtils
{
    public class DateGetterFromServer : IDisposable
    {
        private HttpWebResponse httpWebResponse = null;

        public DateGetterFromServer(string FileUrl)
        {
            try
            {
                HttpWebRequest WReqUrl = (HttpWebRequest)WebRequest.Create(new Uri(FileUrl));
                WReqUrl.Timeout = 2000;
                // GetResponse blocks the calling thread until the server answers or the timeout
                // passes, and it throws on error status codes; the catch below logs that.
                httpWebResponse = (HttpWebResponse)WReqUrl.GetResponse();
            }
            catch(Exception e)
            {
                Debug.LogException(e);
            }
        }

        public bool WebResponseSucsess
        {
            get
            {
                try 
                {
                    return httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.OK;
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                    return false;
                }
            }
        }

        public DateTime LastModifiedFileDate
        {
            get
            {
                try
                {
                    // Callers can tell a real server date from the local-time fallback only by
                    // checking WebResponseSucsess.
                    return (httpWebResponse != null && WebResponseSucsess)? httpWebResponse.LastModified: DateTime.Now;
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                    return DateTime.Now;    
                }
            }
        }

        ~DateGetterFromServer()
        {
            Dispose();
        }

        public void Dispose()
        {
            try
            {
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
