/*
 * Keeps one shared web context in a static field, created on first read of CurrentContext, with a
 * lazily made cookie container. Every Send call on an instance attaches that same container, so
 * cookies set by one reply go out with later requests. The context also carries slots for address
 * groups, tab items and a queue that callers assign and read. The public constructor can still
 * make separate instances, each with its own cookies.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.IO;
using System.Text;
using ALRITRA.Common.Serialization;
using ZENRATOR.Model;

namespace ZENRATOR.Ajax
{
    public class WebContext
    {
        private CookieContainer currentCookieContainer;

        private IList addressGroups;

        private JArray tabItems;

        private Queue lateSms;

        private static WebContext currentContext;

        public CookieContainer CurrentCookieContainer
        {
            get
            {
                // The container is made on first read and then reused, so all requests through
                // this instance share one cookie store.
                if (currentCookieContainer == null)
                {
                    currentCookieContainer = new CookieContainer();
                }
                return currentCookieContainer;
            }
        }

        public static WebContext CurrentContext
        {
            get
            {
                // The first read creates the shared instance; every later read returns that same
                // object.
                if (currentContext == null)
                {
                    currentContext = new WebContext();
                }
                return currentContext;
            }
        }

        public IList AddressGroups
        {
            get { return addressGroups; }
            set { addressGroups = value; }
        }

        public JArray TabItems
        {
            get { return tabItems; }
            set { tabItems = value; }
        }

        public Queue LateSms
        {
            get { return lateSms; }
            set { lateSms = value; }
        }
        public String AppPath
        {
            get
            {
                // This is the base folder of the running application domain, not the current
                // working directory.
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }
        /// <summary>
        /// Sends one request with this context's cookies and gives the reply's text (UTF-8).
        /// body is sent with contentType when it is not null. Throws when the server can't be
        /// reached or answers with an error.
        /// </summary>
        public string Send(string url, string method, string contentType, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // Without this shared container, cookies from earlier replies would not be sent and
            // session state would be lost between calls.
            request.CookieContainer = CurrentCookieContainer;
            // With a null body no request stream is opened, which suits bodiless requests such as
            // GET.
            if (body != null)
            {
                request.ContentType = contentType;
                // The text is always encoded as UTF-8 whatever contentType says, so "é" becomes
                // two bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                // Opening the request stream starts the request, so Method and ContentType must
                // already be set; headers cannot change after this.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public WebContext()
        {

            // The 5 is only the starting capacity; the queue grows past it. The other collections
            // stay null until assigned.
            lateSms = new Queue(5);
        }
    }
}
