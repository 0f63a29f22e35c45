/*
 * Keeps tasks, each tied to a goal by GoalID, in their own XML file with the same load, change and
 * rewrite pattern as the goal store. Positions count within one goal, so insert and delete shift
 * only tasks that share the affected GoalID. The filtered LoadTasks overloads and GetAll return
 * subsets sorted by Position. The unfiltered LoadTasks keeps the stored order and the full list,
 * which Add, Update and Delete need so that they save every task. Errors become null or false
 * results, with the reason in StatusMessage.
 */
using static SELBENOR.Goals.Infrastructure.Constants;
using SELBENOR.Goals.Infrastructure.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SELBENOR.Goals.DataAccess
{
    public class TaskData
    {
        public static string StatusMessage { get; private set; }

        /// <summary>
        /// Returns null if the folder cannot be made or the file cannot be read or deserialized; a
        /// zero-length or missing file is first filled with an empty list.
        /// </summary>
        public static TaskList LoadTasks()
        {
            TaskList taskList = null;

            try
            {
                if (!string.IsNullOrEmpty(GoalsDB.CreateDataFolder()))
                {
                    bool isDataFileCreated = true;

                    if (GoalsDB.IsTaskDataFileEmpty())
                    {
                        isDataFileCreated = CreateEmptyTaskDataFile();
                    }

                    if (isDataFileCreated)
                    {
                        using (FileStream taskFile = File.Open(GoalsDB.GetTaskDataFileName(), FileMode.Open))
                        {
                            XmlSerializer tasks = new XmlSerializer(typeof(TaskList));
                            using (XmlReader reader = XmlReader.Create(taskFile))
                            {
                                taskList = tasks.Deserialize(reader) as TaskList;
                            }
                        }
                    }
                }
                else
                {
                    StatusMessage = GoalsDB.StatusMessage;
                }
            }
            catch (Exception ex)
            {
                //just continue by setting result to null
                StatusMessage = ex.Message;
            }

            return taskList;
        }

        /// <summary>
        /// The result holds only that goal's tasks, so it serves reads and must not be saved back.
        /// If the base load returns null, the dereference throws, the catch absorbs it and null is
        /// returned.
        /// </summary>
        public static TaskList LoadTasks(uint goalID)
        {
            TaskList taskList = null;

            try
            {
                taskList = LoadTasks();
                taskList.Tasks = taskList.Tasks.Where(t => t.GoalID == goalID).OrderBy(t2 => t2.Position).ToList();
            }
            catch (Exception)
            {
                //just continue by setting result to null
            }

            return taskList;
        }

        /// <summary>
        /// Requires both GoalID and Frequency to match, ordered by Position.
        /// </summary>
        public static TaskList LoadTasks(uint goalID, TaskFrequency frequency)
        {
            TaskList taskList = null;

            try
            {
                taskList = LoadTasks();
                taskList.Tasks = taskList.Tasks.Where(t => t.GoalID == goalID && t.Frequency == frequency).OrderBy(t2 => t2.Position).ToList();
            }
            catch (Exception)
            {
                //just continue by setting result to null
            }

            return taskList;
        }


        /// <summary>
        /// Filters on Frequency across all goals, so positions from different goals can repeat in
        /// the result.
        /// </summary>
        public static TaskList LoadTasks(TaskFrequency frequency)
        {
            TaskList taskList = null;

            try
            {
                taskList = LoadTasks();
                taskList.Tasks = taskList.Tasks.Where(t => t.Frequency == frequency).OrderBy(t2 => t2.Position).ToList();
            }
            catch (Exception)
            {
                //just continue by setting result to null
            }

            return taskList;
        }



        static bool CreateEmptyTaskDataFile()
        {
            return SaveTasks(new TaskList()
            {
                HighestID = 0,
                Tasks = new List<TaskModel>()
            });
        }

        /// <summary>
        /// FileMode.Create truncates the file, so only the full unfiltered list may be passed here.
        /// </summary>
        static bool SaveTasks(TaskList taskList)
        {
            bool result = true;

            try
            {
                if (!string.IsNullOrEmpty(GoalsDB.CreateDataFolder()))
                {
                    using (FileStream taskFile = File.Open(GoalsDB.GetTaskDataFileName(), FileMode.Create))
                    {
                        XmlSerializer tasks = new XmlSerializer(typeof(TaskList));
                        using (XmlWriter writer = XmlWriter.Create(taskFile, new XmlWriterSettings()
                        {
                            Indent = true
                        }))
                        {
                            tasks.Serialize(writer, taskList);
                        }
                    }
                }
                else
                {
                    StatusMessage = GoalsDB.StatusMessage;
                }
            }
            catch (Exception ex)
            {
                StatusMessage = ex.Message;
                result = false;
            }

            return result;
        }



        /// <summary>
        /// New IDs come from the stored HighestID counter: counter 7 gives ID 8 and saves 8, so the
        /// IDs of deleted tasks are not reused.
        /// </summary>
        public static bool Add(TaskModel task, out uint ID)
        {
            bool result = false;
            StatusMessage = string.Empty;
            ID = 0;

            TaskList taskList = LoadTasks();
            if (taskList != null)
            {
                if (taskList.Tasks != null)
                {
                    uint newID = ++taskList.HighestID;
                    ID = task.ID = newID; //set the ID in the new task
                    taskList.Tasks.Add(task);
                    result = SaveTasks(taskList);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a blank task to the goal, then moves that goal's tasks above the given position up
        /// one, saving each through Update, and places the new task at position + 1. With positions
        /// 1,2 and position 0, the old tasks become 2,3 and the new one takes 1.
        /// </summary>
        public static bool Insert(uint goalID, uint position, out uint taskID)
        {
            bool result = false;
            StatusMessage = string.Empty;
            taskID = 0;


            TaskModel newTask = new TaskModel()
            {
                GoalID = goalID,
                CreationTime = DateTime.Now,
                Status = Status.Created
            };

            result = Add(newTask, out taskID);

            if (result) //task saved
            {
                // Loaded after Add so it reflects the saved file; each Update below reloads and
                // rewrites the file.
                TaskList tasks = LoadTasks(goalID);
                foreach (TaskModel task in tasks.Tasks)
                {
                    if (task.Position > position)
                    {
                        task.Position++;
                        Update(task);
                    }
                }

                newTask.Position = position + 1;
                result = Update(newTask);

                if (result) //position updated
                {
                    StatusMessage = string.Format("Task '{0}' was inserted", newTask.Name);
                }
            }

            return result;
        }

        /// <summary>
        /// The removal is saved before renumbering because each Update below loads and saves the
        /// file on its own. Deleting position 2 among positions 1 to 4 of one goal moves 3 and 4 to
        /// 2 and 3.
        /// </summary>
        public static void Delete(uint taskID)
        {
            TaskList taskList = LoadTasks();
            if (taskList != null)
            {
                if (taskList.Tasks != null)
                {
                    TaskModel taskToRemove = taskList.Tasks.Find(t => t.ID == taskID);
                    if (taskToRemove != null)
                    {
                        // Kept so that the renumbering reaches only tasks of the same goal.
                        uint goalIDOfTaskToRemove = taskToRemove.GoalID;

                        taskList.Tasks.Remove(taskToRemove);
                        SaveTasks(taskList);

                        TaskList newTaskList = LoadTasks(goalIDOfTaskToRemove);
                        foreach (TaskModel task in newTaskList.Tasks)
                        {
                            if (task.Position > taskToRemove.Position)
                            {
                                task.Position--;
                                Update(task);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches by ID and copies Name, Position, Status, GoalID, Deadline and Frequency,
        /// stamping LastModifiedTime. A new GoalID moves the task to another goal without
        /// renumbering either goal.
        /// </summary>
        public static bool Update(TaskModel taskInfo)
        {
            bool result = false;
            TaskList taskList = LoadTasks();
            if (taskList != null)
            {
                if (taskList.Tasks != null)
                {
                    TaskModel task = taskList.Tasks.Find(t => t.ID == taskInfo.ID);
                    if (task != null)
                    {
                        task.Name = taskInfo.Name;
                        task.Position = taskInfo.Position;
                        task.Status = taskInfo.Status;
                        task.LastModifiedTime = DateTime.Now;
                        task.GoalID = taskInfo.GoalID;
                        task.Deadline = taskInfo.Deadline;
                        task.Frequency = taskInfo.Frequency;

                        result = SaveTasks(taskList);
                    }
                }
            }

            return result;
        }

        public static TaskModel Get(uint taskID)
        {
            // ID 0 is never assigned, so null is returned without reading the file.
            if (taskID == 0) return null;

            TaskModel task = null;

            TaskList taskList = LoadTasks();
            if (taskList != null)
            {
                if (taskList.Tasks != null)
                {
                    task = taskList.Tasks.Find(g => g.ID == taskID);
                }
            }

            return task;
        }


        /// <summary>
        /// Same subset as the goal-filtered LoadTasks, returned as a bare list; null when loading
        /// fails.
        /// </summary>
        public static List<TaskModel> GetAll(uint goalID)
        {
            List<TaskModel> result = null;

            TaskList taskList = LoadTasks();
            if (taskList != null)
            {
                result = taskList.Tasks.Where(t1 => t1.GoalID == goalID).OrderBy(t2 => t2.Position).ToList();
            }

            return result;
        }
    }
}
