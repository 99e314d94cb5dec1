/*
 * Supplies a fixed integer code for each contact information kind named by
 * ILContactInformationType. Each getter returns a constant, and the class holds no state, so every
 * instance gives the same values. Callers should read the property for the kind they need and not
 * rely on declaration order, because the codes are not assigned in sequence.
 */
using LyncAddin.LyncNativeInterfaces;

namespace Lync2013Addin
{
   /// <summary>Native Lync contact information type values</summary>
   public class LNContactInformationType : ILContactInformationType
   {
      /// <summary>
      /// Invalid is the only negative code here, so it cannot match any of the other kinds.
      /// </summary>
      public int Invalid { get { return -1; } }
      public int Availability { get { return 0; } }
      public int ActivityId { get { return 1; } }
      public int LocationName { get { return 2; } }
      public int TimeZone { get { return 3; } }
      public int TimeZoneBias { get { return 4; } }
      public int MeetingSubject { get { return 5; } }
      public int MeetingLocation { get { return 6; } }
      public int Activity { get { return 7; } }
      public int CustomActivity { get { return 8; } }
      public int IdleStartTime { get { return 9; } }
      public int DisplayName { get { return 10; } }
      /// <summary>
      /// InstantMessageAddresses returns 50 rather than the next number in line; code 11 is
      /// returned by Reserved1.
      /// </summary>
      public int InstantMessageAddresses { get { return 50; } }
      public int PrimaryEmailAddress { get { return 12; } }
      public int EmailAddresses { get { return 13; } }
      public int Title { get { return 14; } }
      public int Company { get { return 15; } }
      public int Department { get { return 16; } }
      public int Office { get { return 17; } }
      public int HomePageUrl { get { return 18; } }
      public int Photo { get { return 19; } }
      public int DefaultNote { get { return 20; } }
      public int DefaultNoteType { get { return 21; } }
      public int PersonalNote { get { return 22; } }
      public int OutOfficeNote { get { return 23; } }
      public int SourceNetwork { get { return 24; } }
      public int IconUrl { get { return 25; } }
      public int IconStream { get { return 26; } }
      public int ContactEndpoints { get { return 27; } }
      /// <summary>
      /// CurrentCalendarState and NextCalendarState return 47 and 48, while
      /// NextCalendarStateStartTime keeps 30. Codes 28, 29, 31 and 36 go to Reserved properties
      /// instead.
      /// </summary>
      public int CurrentCalendarState { get { return 47; } }
      public int NextCalendarState { get { return 48; } }
      public int NextCalendarStateStartTime { get { return 30; } }
      public int Reserved1 { get { return 11; } }
      public int CapabilityString { get { return 32; } }
      public int Capabilities { get { return 33; } }
      public int ContactType { get { return 34; } }
      public int Description { get { return 35; } }
      public int Reserved2 { get { return 28; } }
      public int FirstName { get { return 37; } }
      public int LastName { get { return 38; } }
      public int Reserved3 { get { return 29; } }
      public int Reserved4 { get { return 31; } }
      public int Reserved5 { get { return 36; } }
      public int Reserved6 { get { return 39; } }
      public int Reserved7 { get { return 40; } }

      public LNContactInformationType()
      {
      }
   } // LNContactInformationType
}
