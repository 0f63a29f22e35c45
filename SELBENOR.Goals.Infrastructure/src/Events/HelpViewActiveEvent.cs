/*
 * Prism pub/sub event that broadcasts a HelpEventArg flag about the help view.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class HelpViewActiveEvent : PubSubEvent<HelpEventArg>
    {
    }
}
