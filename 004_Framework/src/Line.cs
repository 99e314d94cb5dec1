/*
 * Describes one line identified by an owner, numeric id and label. It tracks whether the line is
 * in use, which call id occupies it and an attached contact. Every field is exposed through a
 * plain read/write property with no checks.
 */
using System;

namespace Framework
{
  public  class Line
    {
        private string lineOwner;
        private int lineId;
        private string lineLabel;
        private Boolean inUse;
        private string callId;
        private IContact contact;

        public string LineOwner
        {
            set { lineOwner = value; }
            get { return lineOwner; }
        }
        public int LineId
        {
            set { lineId = value; }
            get { return lineId; }
        }

        public string LineLabel
        {
            set { lineLabel = value; }
            get { return lineLabel; }
        }

        public Boolean InUse
        {
            set { inUse = value; }
            get { return inUse; }
        }

        public string CallId
        {
            set { callId = value; }
            get { return callId; }
        }

        public IContact Contact
        {
            set { contact = value; }
            get { return contact; }
        }


        /// <summary>
        /// A new line starts free with a null call id. The contact is not assigned, so it stays
        /// null until set.
        /// </summary>
        public Line(string owner, int id, string label)
        {
            lineOwner = owner;
            lineId = id;
            lineLabel = label;
            inUse = false;
            callId = null;
        }
    }
}
