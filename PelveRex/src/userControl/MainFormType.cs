/*
 * The three data lists of the phone panel, as the count labels name the one clicked or updated.
 */
namespace PelveRex.userControl
{
    public enum MainFormType : byte
    {
        CONTACT_TYPE = 1,
        SMS_TYPE = 2,
        CALLLOG_TYPE = 3
    }
}
