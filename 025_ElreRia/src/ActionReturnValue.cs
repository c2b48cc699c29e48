/*
 * Pairs an action's GUID with an untyped reply object; the parameterless constructor leaves both
 * null.
 */
namespace ElreRia
{
    public class ActionReturnValue
    {
        public ActionReturnValue()
        {

        }

        public ActionReturnValue(string actionguid, object replyobject)
        {
            ActionGUID = actionguid;
            ReplyObject = replyobject;
        }

        public string ActionGUID { get; set; }
        public object ReplyObject { get; set; }
    }
}
