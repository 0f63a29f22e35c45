/*
 * XML root for tasks: the task list plus a HighestID attribute; unlike GoalList it carries no
 * Title.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SELBENOR.Goals.Infrastructure.Models
{
    [XmlRoot("Tasks")]
    public class TaskList
    {
        public List<TaskModel> Tasks { get; set; }

        [XmlAttribute("HighestID")]
        public uint HighestID { get; set; }      
    }
}
