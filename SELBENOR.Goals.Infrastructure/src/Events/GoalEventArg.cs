/*
 * Payload carrying one GoalModel for the goal events InsertGoalEvent, DeleteGoalEvent and
 * GoalMarkedEvent.
 */
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class GoalEventArg
    {
        public GoalModel Goal { get; set; }

        public GoalEventArg(GoalModel goal)
        {
            this.Goal = goal;
        }
    }
}
