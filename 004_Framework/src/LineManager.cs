using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /*
     * Manages the lines (locally and a set)
     * and keeps reflecting the conversation being engaged on that line line.
     * Max 10 lines in total
     * Note that a line can be in a hold state.
     */
    public class LineManager : ILineManager
    {
        private const string LOGTAG = "LineManager: ";
        private Line SelectedLine;
        private List<Line> lineArray = new List<Line>();        //full set of calls (in use, void, hold.)
        private List<Line> inUseLineArray = new List<Line>();   //is a subset of the above
        private IConversationManager myConversationManager;
        private ILogger logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>();

        public LineManager(IBootstrapper bootstrapper)
        {
            myConversationManager = bootstrapper.ConversationManager;
        }

        public void AddLine(Line line)
        {
            if (line != null)
            {
                lineArray.Add(line);

                // if this is a line owned by Life and Press is called it's likely that Life has terminated
                // returning the line that previoulsy had a call, this will clean that situation up
                RestoreLineState(line);

                logger.Write(TraceEventType.Information, LOGTAG + "Line added - Line Owner - " + line.LineOwner + " Line Id - " + line.LineId + " Line Label - " + line.LineLabel);
            }
        }

        /* 
         * The line object from the registry append are not commonly instantiated among the different source
         * therefore this method relies on the line owner rather then the instance being identitical
         */
        public void UpdateLineWithConversation(Line line, string callId, bool inUse)
        {
            foreach (Line l in lineArray)
                if (string.Equals(l.LineOwner, line.LineOwner) && l.LineId == line.LineId)
                {
                    l.CallId = callId;
                    l.InUse = inUse;
                    AddLineToInUseLineArray(l);
                    logger.Write(TraceEventType.Information, LOGTAG + "Line updated - Line Owner - "+line.LineOwner+" Line Id - "+line.LineId + " In Use - " +l.InUse);
                    // Only the first line matching owner and id is updated.
                    break;
                }
        }

        public void RemoveAllLines()
        {
            // Only the full set is cleared. The in-use list is kept so that AddLine can restore
            // call state when lines with the same owner and id are added again.
            lineArray.Clear();
            logger.Write(TraceEventType.Information, LOGTAG + "All lines removed");
        }

        public void ResetLineForConversation(string callId)
        {
            Line l = FindLineFromConversation(callId);

            if (l != null)
            {
                l.CallId = null;
                l.InUse = false;           // reset line     
                // Removal matches on owner and id rather than on the instance, because different
                // sources hand out different Line objects for the same line.
                inUseLineArray.RemoveAll(x => string.Equals(x.LineOwner, l.LineOwner) && x.LineId == l.LineId);
                logger.Write(TraceEventType.Information, LOGTAG + "Line Reset - Line Owner - " + l.LineOwner + " Line Id - " + l.LineId);
            }
        }

        /* Restore the line state when the line is re-activated */
        private void RestoreLineState(Line line)
        {
            foreach (Line l in inUseLineArray)
            {
                if (l.LineOwner.Equals(line.LineOwner) && l.LineId == line.LineId)
                {
                    // The added line is a new instance, so the call id and in-use flag are copied
                    // from the matching entry kept in the in-use list.
                    line.CallId = l.CallId;
                    line.InUse = l.InUse;
                }
            }
        }

        private void AddLineToInUseLineArray(Line line)
        {
            // Contains uses Line's own equality, so the same instance is never listed twice.
            if (!inUseLineArray.Contains(line))                
                inUseLineArray.Add(line);
        }

        private void UpdateLineWithContact(Line lineToUpdate, IContactManager contactManager)
        {
            TelURI uri = new TelURI(lineToUpdate.LineOwner);
            lineToUpdate.Contact = contactManager.GetContact(uri);
        }

        /*
         * Update all lines in the line set with the updated contact
         */
        public void UpdateLineSetWithContact(IContactManager contactManager)
        {
            // local lines do not have a contact - reference to a remote entitiy e.g. phone number, address book or Office communicator
            foreach (Line line in lineArray)
                UpdateLineWithContact(line, contactManager);
        }

        public void SetSelectedLine(Line line)
        {
            SelectedLine = line;
        }

        public Line GetSelectedLine()
        {
            return SelectedLine;
        }

        public bool IsLocalLine(Line line)
        {
            // A null line, a null owner and an empty owner all count as local.
            if (line == null || line.LineOwner == null) {
                return true;
                
            }
            if (line.LineOwner.Equals(""))
                return true;

            return false;
        }

        private Line FindLineFromConversation(string callId)
        {
            // A null callId never matches, because lines with a null CallId are skipped, so the
            // result is null.
            foreach (Line l in lineArray)
                if (l.CallId != null && l.CallId.Equals(callId))
                    return l;

            return null;
        }

        public Line findLineWithLineOwnerAndId(string lineOwner, int lineId) {
            foreach (Line l in lineArray)
                if (l.LineOwner.Equals(lineOwner) && l.LineId == lineId)
                    return l;

            return null;
        }

        /*
         * Bridged lines that have a line owner - not a local line
         */
        public List<Line> GetBridgeLineSet()
        {
            List<Line> bridgeLineSet = new List<Line>();

            foreach (Line l in lineArray)
            {
                // Lines that IsLocalLine treats as local are left out.
                if (!IsLocalLine(l))
                    bridgeLineSet.Add(l);
            }
                
            // A new list is built on each call, so changes to it do not affect the managed set.
            return bridgeLineSet;
        }
    }

}
