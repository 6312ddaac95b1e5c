/*
 * Pairs an int InteractionID with an InteractionName typed as Action, not as a string, through
 * plain get/set properties. The empty constructor sets neither, so InteractionID starts at 0 and
 * InteractionName at Action's default.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class InteractionEntry
    {
        private int _interactionid;
        private Action _interactionname;
        
        public int InteractionID
        {
            get
            {
                return _interactionid;
            }

            set
            {
                _interactionid = value;
            }
        }
        
        public Action InteractionName
        {
            get
            {
                return _interactionname;
            }

            set
            {
                _interactionname = value;
            }
        }

        public InteractionEntry()
        {

        }
    }

}
