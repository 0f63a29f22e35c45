/*
 * Contract for tasks addressed by uint ID, each tied to a goal, with queries by goal and by
 * TaskFrequency.
 */
using System.Collections.Generic;
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Interfaces
{
    public interface ITaskService
    {
        bool Create(TaskModel task, out uint taskID);

        /// <summary>
        /// Unlike Create, Insert takes no model, only the owning goalID and a position.
        /// </summary>
        bool Insert(uint goalID, uint position, out uint taskID);

        bool Update(TaskModel task);

        void Delete(uint taskID);

        void Cut(uint taskID);

        bool Paste(uint goalID, uint position, out uint taskID);

        TaskModel Get(uint taskID);

        List<TaskModel> GetAll(uint goalID);

        /// <summary>
        /// This overload takes no goalID; the next one also takes a goalID alongside the frequency.
        /// </summary>
        List<TaskModel> GetTasks(Constants.TaskFrequency frequency);

        List<TaskModel> GetTasks(uint goalID, Constants.TaskFrequency frequency);
    }
}
