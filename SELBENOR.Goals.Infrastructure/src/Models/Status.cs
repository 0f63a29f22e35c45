/*
 * Lifecycle states used by both GoalModel and TaskModel, from Created to Cancelled.
 */
namespace SELBENOR.Goals.Infrastructure.Models
{
    public enum Status
    {
        Created,
        Modified,
        InProgress,
        Complete,
        Cancelled
    }
}
