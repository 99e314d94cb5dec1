/*
 * Distinct bits 1, 2 and 4 let pop-up kinds combine, for example 3.
 */
using System;

namespace Framework
{
    [Flags()]
    [Serializable()]
    public enum SettingsPanePopUps
    {
        SwitchModePopUp = 0x01,
        CollabPopUp = 0x02,
        ClfwdPopUp = 0x04
    }
}
