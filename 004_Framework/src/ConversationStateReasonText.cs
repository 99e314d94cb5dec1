/*
 * Interns reason labels case-insensitively: GetReasonText lower-cases the label and returns the
 * one shared instance for it from a static dictionary, creating it on first use, so instances
 * compare by reference and ToString gives the lower-cased text.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    public class ConversationStateReasonText
    {
        private string label;
        private static Dictionary<string, ConversationStateReasonText> reasons = new Dictionary<string, ConversationStateReasonText>();

        public static ConversationStateReasonText GetReasonText(string label)
        {
            // Lower-casing uses the current culture; a null label throws here.
            string lowerCaseLabel = label.ToLower();

            ConversationStateReasonText reason = null;
            if (reasons.TryGetValue(lowerCaseLabel, out reason))
            {
                return reason;
            }

            reason = new ConversationStateReasonText(lowerCaseLabel);
            reasons.Add(lowerCaseLabel, reason);
            return reason;
        }

        private ConversationStateReasonText(string label)
        {
            this.label = label;
        }

        public override string ToString()
        {
            return this.label;
        }
    }
}
