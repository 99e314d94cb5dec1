/*
 * Lists conference button kinds; None is 0, so fields never set read as None.
 */
namespace Framework
{
    public enum ConferenceButtonType
    {
        None = 0,
        MultiChoice = 1,
        SingleAction = 2,
    }
}
