using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENRATOR.DataBase
{
    /// <summary>
    /// Տվյալների նախննտրված արժեքների դասը
    /// </summary>
    public class ContentValue
    {
        private Dictionary<string, object> items;
        /// <summary>
        /// Արժեքների կոլեկցիան
        /// </summary>
        public Dictionary<string, object> Items
        {
            get { return items; }
            set { items = value; }
        }

        public ContentValue()
        {
            items = new Dictionary<string, object>();
        }

        /// <summary>
        /// Ավելացնում կամ փոխարինում է արժեքը
        /// </summary>
        /// <param name="key">Անվանումը</param>
        /// <param name="value">Արժեքը</param>
        public void Add(string key, object value)
        {
            if (!items.ContainsKey(key))
            {
                items.Add(key, value);
            }
            else
            {
                items[key] = value;
            }
        }

        /// <summary>
        /// Ավելացնում կամ փոխարինում է արժեքը օբյեկտի դաշտերի արժեքներից
        /// </summary>
        /// <param name="obj">Օբյեկտը</param>
        public void ValueFrom(object obj)
        {
            // Passing null as the reject list copies every public property.
            ValueFrom(obj, null);
        }

        /// <summary>
        /// Ջնջում է արժեքը
        /// </summary>
        /// <param name="key">Անվանումը</param>
        public void Remove(string key)
        {
            items.Remove(key);
        }

        /// <summary>
        /// Ավելացնում կամ փոխարինում է արժեքը օբյեկտի դաշտերի արժեքներից բացառելով արված անունները
        /// </summary>
        /// <param name="obj">Օբյեկտը</param>
        /// <param name="rejectProperty">բացառվող դաշտի անունների արժեքները՝ առանձնացված ստորակետով</param>
        public void ValueFrom(object obj, string rejectProperty)
        {
            if (obj == null)
                return;

            PropertyInfo[] infos = obj.GetType().GetProperties();
            if (string.IsNullOrEmpty(rejectProperty))
            {
                foreach (PropertyInfo info in infos)
                {
                    Add(info.Name, info.GetValue(obj, null));
                }
            }
            else
            {
                // The names are compared exactly and case-sensitively, with no trimming. For
                // example, "Id, Name" rejects "Id" but not "Name", because " Name" keeps its
                // leading space.
                string[] rejectItems = rejectProperty.Split(',');

                foreach (PropertyInfo info in infos)
                {
                    if (!rejectItems.Contains(info.Name))
                    {
                        Add(info.Name, info.GetValue(obj, null));
                    }
                }
            }
        }
    }
}
