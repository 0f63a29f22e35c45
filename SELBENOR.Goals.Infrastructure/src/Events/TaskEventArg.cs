/*
 * Payload wrapping one TaskModel, carried by every task event declared in TaskEvents.
 */
using System.Threading.Tasks;
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class TaskEventArg
    {
        public TaskModel Task { get; set; }

        public TaskEventArg(TaskModel task)
        {
            this.Task = task;
        }
    }
}
