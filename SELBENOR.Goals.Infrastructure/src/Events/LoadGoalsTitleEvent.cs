/*
 * Prism pub/sub event that delivers a GoalTitleEventArg carrying a title string.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class LoadGoalsTitleEvent : PubSubEvent<GoalTitleEventArg>
    {
    }
}
