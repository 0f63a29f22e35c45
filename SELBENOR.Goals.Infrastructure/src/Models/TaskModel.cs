/*
 * Serializable task record written as XML attributes, linked to its goal through GoalID and
 * compared with other tasks by ID.
 */
using System;
using System.Xml.Serialization;

namespace SELBENOR.Goals.Infrastructure.Models
{
    [Serializable]
    public class TaskModel : IEquatable<TaskModel>
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Status")]
        public Status Status { get; set; }

        [XmlAttribute("Deadline")]
        public DateTime Deadline { get; set; }

        /// <summary>
        /// Holds one Constants.TaskFrequency value, with None as an option, and is written to XML
        /// by its enum member name.
        /// </summary>
        [XmlAttribute("Frequency")]
        public Constants.TaskFrequency Frequency { get; set; }

        [XmlAttribute("ID")]
        public uint ID { get; set; }

        [XmlAttribute("GoalID")]
        public uint GoalID { get; set; }

        [XmlAttribute("Position")]
        public uint Position { get; set; }

        [XmlAttribute("CreationTime")]
        public DateTime CreationTime { get; set; }

        [XmlAttribute("LastModifiedTime")]
        public DateTime LastModifiedTime { get; set; }

        
        /// <summary>
        /// Equality looks at ID alone, so two tasks with different names, goals or statuses but the
        /// same ID count as equal; a null argument is never equal.
        /// </summary>
        public bool Equals(TaskModel other)
        {
            if (other == null)
                return false;

            return ID == other.ID;
        }
    }
}
