using System.Collections.Generic;

namespace ZENRATOR
{
    /// <summary>
    /// Գլխավոր պատուհանի ընդարձակիչ
    /// </summary>
    public class MainWindowExtendContainer
    {
        private PlatformContext context;

        /// <summary>
        /// Ծեռպբերգում է MainWindowExtendContainerʼի օբյեկտը
        /// </summary>
        /// <param name="context">Context objectը</param>
        public MainWindowExtendContainer(PlatformContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Ավելացնում է այլ կոնտրոլներ (օրինակ ComboBox, Button, և այլն) գլխավոր պատուհանի համար
        /// </summary>
        /// <param name="item">Ավելացվող կոնտրոլը</param>
        public void AddExtendItems(object item)
        {
            context.MainWindowExtendItems.Add(item);
        }

        /// <summary>
        /// Remove deletes only the first matching entry and does nothing if the item is absent.
        /// </summary>
        public void RemoveMainToolbarItem(object item)
        {
            context.MainWindowExtendItems.Remove(item);
        }
    }
}
