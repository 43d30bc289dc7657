/*
 * Pulls text out of HTML with regular expressions: it captures the text between a start and end
 * pattern, returns every group of a caller's regex, strips tags, and collects distinct http links.
 * Each method builds a Regex per call, scans the whole input with Matches and copies the results
 * into a new ArrayList, so no state is kept between calls.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

using System.Runtime.CompilerServices;

namespace ALRITRA.Common.Net
{
    public class HtmlParser
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetInnerHtml(string html, string startHtml, string endHTML)
        {

            #region 

            // Delegates with lazy matching, so each result stops at the first end pattern after
            // its start.
            return GetInnerHtml(html, startHtml, endHTML, false);

            #endregion

        }

        #region StripHtml

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string StripHtml(string strHtml)
        {
            #region
            // Every run from a '<' to the next '>' is removed, so the text between tags stays.
            Regex regexHtml = new Regex("<[^>]+>|]+>");

            return regexHtml.Replace(strHtml, "");
            #endregion
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetInnerHtml(string html, string startHtml, string endHTML, bool isGreedy)
        {

            #region 

            ArrayList al = new ArrayList();
            // startHtml and endHTML are joined in as regex text without escaping, so characters
            // like '.' or '(' in them act as pattern syntax; [^\f] matches any character but a
            // form feed, newlines included, so a capture can span lines.
            string strRegex = startHtml + "([^\\f]*?)" + endHTML;

            if (isGreedy)
            {
                // Example: for '<b>a</b><b>c</b>' with '<b>' and '</b>', the lazy form yields 'a'
                // and 'c', while this greedy form yields one entry, 'a</b><b>c'.
                strRegex = startHtml + "([^\\f]*)" + endHTML;
            }

            Regex r = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            MatchCollection mc = r.Matches(html);

            for (int i = 0; i <= mc.Count - 1; i++)
            {
                // Group 1 is the text between the patterns; a capturing group inside startHtml
                // would shift this index.
                al.Add(mc[i].Groups[1].ToString());
            }

            return al;

            #endregion

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetInnerHtml(string html, string strRegex, bool isGreedy)
        {

            #region

            ArrayList al = new ArrayList();
            Regex r = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            MatchCollection mc = r.Matches(html);

            for (int i = 0; i <= mc.Count - 1; i++)
            {
                // Each match becomes a string array: index 0 is the whole match, then one entry
                // per group in pattern order, and a group that took no part gives an empty string.
                int length = mc[i].Groups.Count;
                string[] matchedText = new string[length];
                for (int j = 0; j < length; j++)
                {
                    matchedText[j] = mc[i].Groups[j].ToString();
                }

                al.Add(matchedText);
            }

            return al;

            #endregion

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList ParseLink(string htmlCode)
        {

            #region

            ArrayList al = new ArrayList();

            string strRegex = @"http://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
            Regex r = new Regex(strRegex, RegexOptions.IgnoreCase);
            MatchCollection mc = r.Matches(htmlCode);


            for (int i = 0; i <= mc.Count - 1; i++)
            {
                bool repeatFlag = false;
                string strNew = mc[i].ToString();

                // A linear scan keeps only the first copy of each exact, case-sensitive URL, so
                // the cost grows with the square of the number of distinct links.
                foreach (string str in al)
                {
                    if (strNew == str)
                    {
                        repeatFlag = true;
                        break;
                    }
                }

                if (repeatFlag == false)
                {
                    al.Add(strNew);
                }
            }

            // Sorts the distinct links in ascending order with the default comparer.
            al.Sort();
            return al;

            #endregion

        }
    }
}
