/*
 * Payload holding a title string, published through LoadGoalsTitleEvent.
 */
namespace SELBENOR.Goals.Infrastructure.Events
{
    public class GoalTitleEventArg
    {
        public string Title { get; set; }

        public GoalTitleEventArg(string title)
        {
            this.Title = title;
        }
    }
}
