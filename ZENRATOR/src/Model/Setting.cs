/*
 * Stores settings as a JSON object of groups, each group a JObject mapping keys to JValues.
 * SetValue creates the group and key on demand, overwrites an existing value and then raises
 * OnSettingChanged with the raw value. The typed getters read through GetValue and convert,
 * falling back to their default only when the group or key is missing. Current is a static shared
 * instance, seeded on first read with two "base" flags set to true. SaveCurrentToFile and
 * ReadFileToCurrent write it to JSON and replace it from JSON.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using ALRITRA.Common.Serialization;
namespace ZENRATOR.Model
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class Setting
    {
        public delegate void SettingChangeEvent(Object sender,string groupKey,string key, object value); 

        public event SettingChangeEvent OnSettingChanged;

        /// <summary>
        /// Starts as an empty object, so groups exist only after SetValue or deserialization fills
        /// them.
        /// </summary>
        private JObject groups=new JObject();

        public JObject Groups {
            get { return groups; }
            set { groups = value; }
        }
        

        private static Setting current = null;

        /// <summary>
        /// 创建一下默认的配置
        /// </summary>
        public static Setting Current
        {
            get
            {
                // Defaults are seeded only when no instance exists; after ReadFileToCurrent sets
                // Current, keys missing from the file stay missing and getters return their
                // default arguments.
                if (current == null)
                {
                    Setting current = new Setting();
                    // No handlers are attached to the new instance yet, so seeding raises no
                    // visible change events.
                    current.SetValue("base", "autostart", true);
                    current.SetValue("base", UserSettingKeys.BASE_CLOSEISHIDDEN, true);
                    Setting.current = current;
                }                
                return current;
            }
            // Replacing the instance leaves handlers attached to the old one behind; they get no
            // events from the new instance.
            set { current = value; }
        }
        /// <summary>
        /// Returns an existing group instead of adding it again, because JObject.Add throws on a
        /// duplicate key.
        /// </summary>
        private JObject CreateGroup(string groupKey) {
            if (JsonHelper.ContainsKey(groups, groupKey)) {
                return (JObject)groups[groupKey];
            }else{
                JObject g=new JObject();
                groups.Add(groupKey, g);
                return g;
            }
        }
        public JObject GetGroup(string groupKey) {
            
            if (JsonHelper.ContainsKey(groups, groupKey))
            {
                return (JObject)groups[groupKey];
            }
            else
            {
                return null;
            }
        }
        public void SetValue(string groupKey, string key, Object value)
        {
            JObject g= GetGroup(groupKey);
            if (g == null) {
                g = CreateGroup(groupKey);
            }
            // This branch is needed because JObject.Add throws ArgumentException if the key
            // already exists.
            if (JsonHelper.ContainsKey(g,key))
            {
                // JValue accepts only JSON-like primitives such as strings, numbers, bools and
                // dates; other objects throw ArgumentException.
                g[key] = new JValue(value);
            }
            else
            {
                g.Add(key, new JValue(value));
            }
            // The event fires after the value is stored, so handlers calling GetValue already see
            // the new value.
            if (this.OnSettingChanged!=null) {
                this.OnSettingChanged(this,groupKey,key,value);
            }
        }
        public Object GetValue(string groupKey, string key)
        {
            JObject g = GetGroup(groupKey);
            if (g == null) { return null; }
            if (JsonHelper.ContainsKey(g, key))
            {
                // Returns the JToken itself, not a CLR value; the typed getters below convert it.
                return g[key];
            }
            return null;
        }
        public bool GetBooleanValue(string groupKey, string key, bool defaultValue)
        {
            object o = GetValue(groupKey, key);
            // The stored JValue is unwrapped first; for example, true stored by SetValue comes
            // back as the bool true, and the string "true" converts to true.
            if (o is JValue) {
                JValue jv = (JValue)o;
                return Convert.ToBoolean(jv.Value);
            }
            else if (o != null)
            {
                return Convert.ToBoolean(o);
            }
            else {
                return defaultValue;
            }
        }
        public double GetDoubleValue(string groupKey, string key, double defaultValue)
        {
            Object o = GetValue(groupKey, key);
            if (o != null)
            {
                // JValue supports Convert's conversions, so a stored 3 reads back as 3.0.
                return Convert.ToDouble(o);
            }
            else
            {
                return defaultValue;
            }
        }

        public string GetStringValue(string groupKey, string key, string defaultValue)
        {
            Object o = GetValue(groupKey, key);
            if (o != null)
            {
                // A stored number 5 reads back as "5".
                return Convert.ToString(o);
            }
            else
            {
                return defaultValue;
            }
        }
        public int GetIntValue(string groupKey, string key, int defaultValue)
        {
            Object o = GetValue(groupKey, key);
            if (o != null)
            {
                // A stored string "42" converts to 42; text that is not a number throws
                // FormatException.
                return Convert.ToInt32(o);
            }
            else
            {
                return defaultValue;
            }
        }

        
        public static void SaveCurrentToFile(string fileName) {
            // The static field is serialized directly, and the file is overwritten as UTF-8.
            string json = JsonHelper.SerializeObject(current);
            File.WriteAllText(fileName, json, Encoding.UTF8);
        }
        public static void ReadFileToCurrent(string fileName)
        {
            string json = File.ReadAllText(fileName);
            // An empty file leaves the current settings untouched.
            if (string.IsNullOrEmpty(json)) return;
            // Groups has a public setter, which lets deserialization restore the stored groups
            // into the new instance.
            Setting setting=(Setting)JsonHelper.DeserializeObject(json, typeof(Setting));


            //更新当前的设置
            Current = setting;
        }
    }
}
