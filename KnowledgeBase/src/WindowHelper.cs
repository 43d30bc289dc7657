/*
 * Keeps at most one knowledge base window and one import window open. Each getter creates its
 * window lazily, caches it in static state, and subscribes to Closed. The Closed handler clears
 * the cache, so the next call builds a fresh window.
 */
using System;
using System.Collections.Generic;
using KnowledgeBase.Model;
using System.Windows;

namespace KnowledgeBase
{
    public class WindowHelper
    {
        private static string WIN_KNOWLEDGEBASEWINDOW = "KnowledgeBaseWindow";

        /// <summary>
        /// Cache of open windows keyed by name; only the knowledge base window key is used here.
        /// </summary>
        private static Dictionary<string, Window> windowList=new Dictionary<string, Window>();

        public static KnowledgeBaseWindow GetKnowledgeBaseWindow()
        {
            if (windowList.ContainsKey(WIN_KNOWLEDGEBASEWINDOW) == false)
            {
                KnowledgeBaseWindow kbwin = new KnowledgeBaseWindow();
                kbwin.Closed += new EventHandler(kbwin_Closed);
                windowList.Add(WIN_KNOWLEDGEBASEWINDOW, kbwin);
                return kbwin;
            }
            else
            {
                return (KnowledgeBaseWindow)windowList[WIN_KNOWLEDGEBASEWINDOW];
            }
        }
        
        private static void kbwin_Closed(object sender, EventArgs e)
        {
            // A closed WPF window cannot be shown again, so dropping the entry forces a new
            // instance on the next request.
            windowList.Remove(WIN_KNOWLEDGEBASEWINDOW);
        }

        private static ImportWindow importWindow = null;
        /// <summary>
        /// Follows the same create-once pattern, using a single field instead of the dictionary.
        /// </summary>
        public static ImportWindow GetImportWindow()
        {
            if (importWindow == null)
            {
                importWindow = new ImportWindow();
                importWindow.Closed += new EventHandler(importWindow_Closed);
            }
            return importWindow;
        }
        private static void importWindow_Closed(object sender, EventArgs e)
        {
            importWindow = null;
        }
    }
}
