using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using Newtonsoft.Json.Linq;
using System.Collections;
using ALRITRA.Common.Serialization;
using ZENRATOR.Model;

namespace ZENRATOR.Ajax
{
    /// <summary>
    /// Shared session state for the client, reached through CurrentContext.
    /// </summary>
    public class WebContext
    {
        private CookieContainer currentCookieContainer;

        private IList addressGroups;

        private JArray tabItems;

        private Queue lateSms;

        /// <summary>
        /// Created lazily on first access with no locking, so first access is expected from a
        /// single thread.
        /// </summary>
        private static WebContext currentContext;

        /// <summary>
        /// Created on first read so every request through this context shares one cookie jar.
        /// </summary>
        public CookieContainer CurrentCookieContainer
        {
            get
            {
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
                if (currentContext == null)
                {
                    currentContext = new WebContext();
                }
                return currentContext;
            }
        }

        /// <summary>
        /// AddressGroups and TabItems start null until assigned.
        /// </summary>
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
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }
        public WebContext()
        {

            // 5 is only the initial capacity; Queue grows on enqueue, so it sets no limit on
            // length.
            lateSms = new Queue(5);
        }
    }
}
