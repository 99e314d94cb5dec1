/*
 * Keeps a collection of Line objects. Lines can be added or all removed, tied to a call id with an
 * in-use flag, reset by call id, found by owner and numeric id, and one line can be marked as
 * selected.
 */
using System.Collections.Generic;

namespace Framework
{
    public interface ILineManager
    {
        void AddLine(Line line);
        void RemoveAllLines();
        void UpdateLineWithConversation(Line line, string callId, bool inUse);
        bool IsLocalLine(Line line);
        Line findLineWithLineOwnerAndId(string lineOwner, int lineId);
        void ResetLineForConversation(string callId);
        void UpdateLineSetWithContact(IContactManager contactManager);
        List<Line> GetBridgeLineSet();
        void SetSelectedLine(Line line);
        Line GetSelectedLine();
    }
}
