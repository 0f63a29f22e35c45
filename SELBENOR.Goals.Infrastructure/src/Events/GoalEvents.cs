/*
 * Declares three Prism pub/sub events for inserting, deleting and marking goals; each carries a
 * GoalEventArg and adds no members.
 */
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.PubSubEvents;
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class InsertGoalEvent : PubSubEvent<GoalEventArg>
    {
    }

    public class DeleteGoalEvent : PubSubEvent<GoalEventArg>
    {
    }

    public class GoalMarkedEvent : PubSubEvent<GoalEventArg>
    {
    }
}
