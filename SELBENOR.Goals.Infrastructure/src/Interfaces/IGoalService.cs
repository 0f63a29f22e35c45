/*
 * Contract for goals addressed by uint ID and ordered by position, together with the title of the
 * goal list.
 */
using SELBENOR.Goals.Infrastructure.Models;
using System.Collections.Generic;

namespace SELBENOR.Goals.Infrastructure.Interfaces
{
    public interface IGoalService
    {
        /// <summary>
        /// Create takes a full model while Insert takes only a position; both return a success flag
        /// and output a goalID.
        /// </summary>
        bool Create(GoalModel goal, out uint goalID);

        bool Insert(uint position, out uint goalID);

        bool Update(GoalModel goal);

        void Delete(uint goalID);

        void Cut(uint goalID);

        /// <summary>
        /// Paste follows Cut and, like Insert, takes a position and outputs a goalID.
        /// </summary>
        bool Paste(uint position, out uint goalID);

        GoalModel Get(uint goalID);

        List<GoalModel> GetAll();

        string GetTitle();
                  
        bool UpdateTitle(string title);

    }
}
