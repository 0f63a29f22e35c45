/*
 * Keeps goals in an XML file and offers static add, insert, delete, update and query operations
 * over it. Every operation loads the whole GoalList through LoadGoals, changes it in memory and
 * writes the whole list back through SaveGoals, so nothing is cached between calls. LoadGoals
 * first has GoalsDB create the data folder and, when the file is new or zero-length, writes an
 * empty list so there is something to deserialize. Failures are not thrown: they come back as null
 * or false, with the reason left in the shared StatusMessage.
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
    public class GoalData
    {
        /// <summary>
        /// Holds the last error text or, after Insert, a confirmation. Add and Insert clear it on
        /// entry, while the other methods leave earlier text in place.
        /// </summary>
        public static string StatusMessage { get; private set; }

        /// <summary>
        /// Returns the stored list sorted by Position, or null if the folder cannot be made or
        /// reading or deserializing throws.
        /// </summary>
        static GoalList LoadGoals()
        {
            GoalList goalList = null;

            try
            {
                if (!string.IsNullOrEmpty(GoalsDB.CreateDataFolder()))
                {
                    bool isDataFileCreated = true;

                    // The OpenOrCreate check creates a missing file as zero bytes, so on a first
                    // run the file gets a valid empty document here before it is read.
                    if (GoalsDB.IsGoalDataFileEmpty())
                    {
                        isDataFileCreated = CreateEmptyGoalDataFile();
                    }

                    if (isDataFileCreated)
                    {
                        using (FileStream goalFile = File.Open(GoalsDB.GetGoalDataFileName(), FileMode.Open))
                        {
                            XmlSerializer goals = new XmlSerializer(typeof(GoalList));
                            using (XmlReader reader = XmlReader.Create(goalFile))
                            {
                                goalList = goals.Deserialize(reader) as GoalList;
                                // Sorting here means callers that walk Goals see them in display
                                // order, e.g. stored positions 3,1,2 come back as 1,2,3.
                                goalList.Goals = goalList.Goals.OrderBy(g => g.Position).ToList();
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

            return goalList;
        }

        /// <summary>
        /// FileMode.Create truncates the old file, so the list passed in must carry every goal and
        /// the title, not just the changed ones.
        /// </summary>
        static bool SaveGoals(GoalList goalList)
        {
            bool result = true;

            try
            {
                if (!string.IsNullOrEmpty(GoalsDB.CreateDataFolder()))
                {
                    using (FileStream goalFile = File.Open(GoalsDB.GetGoalDataFileName(), FileMode.Create))
                    {
                        XmlSerializer goals = new XmlSerializer(typeof(GoalList));
                        using (XmlWriter writer = XmlWriter.Create(goalFile, new XmlWriterSettings()
                        {
                            Indent = true
                        }))
                        {
                            goals.Serialize(writer, goalList);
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
        /// Seeds the file with HighestID 0 and no goals, so the first Add hands out ID 1.
        /// </summary>
        static bool CreateEmptyGoalDataFile()
        {
            return SaveGoals(new GoalList()
            {
                HighestID = 0,
                Goals = new List<GoalModel>()
            });
        }

        /// <summary>
        /// The ID comes from the stored HighestID counter, not from the goals present, so IDs are
        /// not reused after Delete. For example, HighestID 5 gives the new goal 6 and saves 6 as
        /// the new counter. ID stays 0 when the load fails.
        /// </summary>
        public static bool Add(GoalModel goal, out uint ID)
        {
            bool result = false;
            StatusMessage = string.Empty;
            ID = 0;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                if (goalList.Goals != null)
                {
                    uint newID = ++goalList.HighestID;
                    ID = goal.ID = newID; //set the ID in the new goal
                    goalList.Goals.Add(goal);
                    result = SaveGoals(goalList);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a blank goal right after the given position. The goal is first appended by Add,
        /// then each stored goal with a larger Position is shifted up one and saved, and finally
        /// the new goal takes position + 1. With positions 1,2,3 and position 1, the old 2 and 3
        /// become 3 and 4 and the new goal takes 2.
        /// </summary>
        public static bool Insert(uint position, out uint goalID)
        {
            bool result = false;
            StatusMessage = string.Empty;
            goalID = 0;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                if (goalList.Goals != null)
                {
                    GoalModel newGoal = new GoalModel()
                    {
                        CreationTime = DateTime.Now,
                        Status = Status.Created,
                        ViewState = ViewState.Collapsed
                    };

                    result = Add(newGoal, out goalID);

                    if (result) //goal saved
                    {
                        // Reloads because Add has already rewritten the file. Each Update call
                        // below loads and saves the whole file again.
                        foreach (GoalModel goal in LoadGoals().Goals)
                        {
                            if (goal.Position > position)
                            {
                                goal.Position++;
                                Update(goal);
                            }
                        }

                        newGoal.Position = position + 1;
                        // Update is what writes the position, because the object Add saved is not
                        // linked to the stored copy.
                        result = Update(newGoal);

                        if (result) //position updated
                        {
                            StatusMessage = string.Format("Goal '{0}' was inserted", newGoal.Name);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the goal and closes the gap by moving each later goal down one, all in a single
        /// save; deleting position 2 of 1..4 turns 3 and 4 into 2 and 3. An unknown ID changes
        /// nothing, and HighestID is left as it is.
        /// </summary>
        public static void Delete(uint goalID)
        {
            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                if (goalList.Goals != null)
                {
                    GoalModel goalToRemove = goalList.Goals.Find(g => g.ID == goalID);
                    if (goalToRemove != null)
                    {
                        goalList.Goals.Remove(goalToRemove);

                        foreach (GoalModel model in goalList.Goals)
                        {
                            if (model.Position > goalToRemove.Position)
                            {
                                model.Position--;
                            }
                        }

                        SaveGoals(goalList);
                    }
                }
            }
        }

        /// <summary>
        /// Matches by ID and copies only Name, Position, Status and ViewState, stamping
        /// LastModifiedTime with the current time; CreationTime keeps its saved value.
        /// </summary>
        public static bool Update(GoalModel goalInfo)
        {
            bool result = false;
            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                if (goalList.Goals != null)
                {
                    GoalModel goal = goalList.Goals.Find(g => g.ID == goalInfo.ID);
                    if (goal != null)
                    {
                        goal.Name = goalInfo.Name;
                        goal.Position = goalInfo.Position;
                        goal.Status = goalInfo.Status;
                        goal.ViewState = goalInfo.ViewState;
                        goal.LastModifiedTime = DateTime.Now;

                        result = SaveGoals(goalList);
                    }
                    else
                    {
                        StatusMessage = string.Format("Goal '{0}' does not exist", goalInfo.Name);
                    }
                }
            }

            return result;
        }

        public static GoalModel Get(uint goalID)
        {
            // Add never hands out zero, so it is treated as no goal without reading the file.
            if (goalID == 0) return null;

            GoalModel goal = null;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                if (goalList.Goals != null)
                {
                    goal = goalList.Goals.Find(g => g.ID == goalID);
                }
            }

            return goal;
        }

        public static List<GoalModel> GetAll()
        {
            List<GoalModel> result = null;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                // Gives the goals in Position order, or null when loading fails.
                result = goalList.Goals.OrderBy(g => g.Position).ToList();
            }

            return result;
        }

        public static string GetTitle()
        {
            string title = string.Empty;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                title = goalList.Title;
            }

            return title;
        }

        /// <summary>
        /// Replaces the title and rewrites the whole file, goals included.
        /// </summary>
        public static bool UpdateTitle(string title)
        {
            bool updated = false;

            GoalList goalList = LoadGoals();
            if (goalList != null)
            {
                goalList.Title = title;
                updated = SaveGoals(goalList);
            }

            return updated;
        }
    }
}
